using System;
using TurboVUi;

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

			// None leaves every flag false; any other unlisted type throws, so a newly added type
			// fails loudly.
			switch (userSettings.Type)
			{
				case UserTypeFileSettings.MDCPrivate: user.isMDC = true; break;
				case UserTypeFileSettings.MDCGroup: user.isMDC = true; user.isGroup = true; break;
				case UserTypeFileSettings.DigitalPrivate: user.isMototrboRadio = true; break;
				case UserTypeFileSettings.DigitalGroup: user.isMototrboRadio = true; user.isGroup = true; break;

				case UserTypeFileSettings.None:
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

			// Every saved user starts as None and keeps it when neither radio flag is set.
			userSetting.Id = (uint)user.id;
			userSetting.Type = UserTypeFileSettings.None;

			// MDC is tested before Mototrbo, so a user with both flags saves as MDC.
			if (user.isMDC && user.isGroup)
			{
				userSetting.Type = UserTypeFileSettings.MDCGroup;
			}
			else if (user.isMDC && !user.isGroup)
			{
				userSetting.Type = UserTypeFileSettings.MDCPrivate;
			}
			else if (user.isMototrboRadio && user.isGroup)
			{
				userSetting.Type = UserTypeFileSettings.DigitalGroup;
			}
			else if (user.isMototrboRadio && !user.isGroup)
			{
				userSetting.Type = UserTypeFileSettings.DigitalPrivate;
			}

			return userSetting;
		}
	}
}
