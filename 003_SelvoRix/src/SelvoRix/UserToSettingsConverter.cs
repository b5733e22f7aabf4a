using System;
using TurboVUi;
using TurboVUiCommon;

namespace SelvoRix
{
	/// <summary>
	/// Converts both ways between saved user settings and live users, mapping the saved type onto
	/// the isMDC, isMototrboRadio and isGroup flags.
	/// </summary>
	public static class UserToSettingsConverter
	{
		/// <summary>
		/// Mapping from DispatchConfigFileSettings object into TurboVUi.User
		/// </summary>
		public static User GetUserFromUserSettings(UserFileSettings userSettings)
		{
			if (userSettings == null)
			{
				throw new ArgumentNullException("Null user settings not allowed.");
			}

			User user = new User();
			user.id = userSettings.Id;

			// NOT_CONFIGURED and PROVISIONING_ONLY_SUBSCRIBER leave every flag false; any other
			// unlisted type throws, so a newly added type fails loudly.
			switch (userSettings.Type)
			{
				case UserTypeFileSettings.MDC_SUBSCRIBER: user.isMDC = true; break;
				case UserTypeFileSettings.MDC_GROUP: user.isMDC = true; user.isGroup = true; break;
				case UserTypeFileSettings.MOTOTRBO_SUBSCRIBER: user.isMototrboRadio = true; break;
				case UserTypeFileSettings.MOTOTRBO_GROUP: user.isMototrboRadio = true; user.isGroup = true; break;

				case UserTypeFileSettings.NOT_CONFIGURED:
				case UserTypeFileSettings.PROVISIONING_ONLY_SUBSCRIBER:
					break;

				default:
					throw new ArgumentException("Unhandled " + typeof(UserTypeFileSettings).Name + " : " + userSettings.Type.ToString());
			}

			return user;
		}

		/// <summary>
		/// Mapping from TurboVUi.User into DispatchConfigFileSettings object
		/// </summary>
		public static UserFileSettings GetUserSettingsFromUser(User user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("User cannot be null");
			}

			UserFileSettings userSetting = new UserFileSettings();

			// Every saved user starts as NOT_CONFIGURED and keeps it when neither radio flag is
			// set.
			userSetting.Id = (uint)user.id;
			userSetting.Type = UserTypeFileSettings.NOT_CONFIGURED;

			// MDC is tested before Mototrbo, so a user with both flags saves as MDC.
			// PROVISIONING_ONLY_SUBSCRIBER is never produced here, so it comes back as
			// NOT_CONFIGURED.
			if (user.isMDC && user.isGroup)
			{
				userSetting.Type = UserTypeFileSettings.MDC_GROUP;
			}
			else if (user.isMDC && !user.isGroup)
			{
				userSetting.Type = UserTypeFileSettings.MDC_SUBSCRIBER;
			}
			else if (user.isMototrboRadio && user.isGroup)
			{
				userSetting.Type = UserTypeFileSettings.MOTOTRBO_GROUP;
			}
			else if (user.isMototrboRadio && !user.isGroup)
			{
				userSetting.Type = UserTypeFileSettings.MOTOTRBO_SUBSCRIBER;
			}

			return userSetting;
		}
	}
}
