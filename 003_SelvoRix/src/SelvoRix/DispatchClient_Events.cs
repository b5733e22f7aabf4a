/*
 * Declares the delegate signatures for events about text messages and their acknowledgements,
 * history entries, emergencies, clients being added to or removed from a list, fence conditions,
 * volume changes, the start and end of transmitting, user selection and shared properties, along
 * with an enum that tells mouse-driven PTT apart from other sources.
 */
using System.Windows.Forms;
using TurboVUi;
using DispatchCore;
using ComponentFactory.Krypton.Toolkit;
using DBManagerLib;

namespace SelvoRix
{
    public enum PTTSource
    {
        Mouse,
        Other
    }

    public delegate void OnDispatchTextMessageDel(DispatchTextMessage tms);
    /// <summary>
    /// Same signature as OnDispatchTextMessageDel but a distinct delegate type, so a handler stored
    /// as one cannot be assigned to the other without wrapping.
    /// </summary>
    public delegate void OnDispatchTextMessageAckDel(DispatchTextMessage tms);
    /// <summary>
    /// Carries no data, so a handler has to read the current acknowledgement state itself.
    /// </summary>
    public delegate void OnDispatchTextMessageAckChangeDel();
    public delegate void OnDispatchHistoryEventV2Del(TurboVUi_Gateway_Client client,HistoryEventV2 historyEvent, DBObject dbObject);
    public delegate void OnDispatchEmergencyRecvDel();
    public delegate void OnClientListAddClientDel(TurboVUi_Gateway_Client client);
    public delegate void OnClientListRemoveClientDel(TurboVUi_Gateway_Client client);
    public delegate void OnFenceConditionMetDel(GPSHandler.FenceConditionState state, DBObject dbobject);
    public delegate void CopyTextMessagesCallbackDel();
    public delegate void OnAnyVolumeChangedDel();
    public delegate void OnBeforeTransmitDel();
    public delegate void OnEndTransmitDel();
    public delegate void OnSelectedUserChangedDel(User user, SharedClientProperties assignedChannel);
    public delegate void OnSharedPropertiesChangedDel();
}
