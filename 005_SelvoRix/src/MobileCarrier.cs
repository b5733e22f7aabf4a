/*
 * Lists mobile carriers, each tagged with a CarrierInfo that gives the gateway domain placed after
 * "@" in a phone number, plus the name shown to users. Members have no explicit values, so each
 * member's number is its position, counting from zero. Inserting or reordering members changes the
 * numbers of every later member and the order in which GetAllFriendlyNames returns names. Every
 * member needs the attribute, because GetCarrierInfoFor throws for a member without one.
 */
namespace SelvoRix
{
    public enum MobileCarrier
    {
        /// <summary>
        /// Unknown is zero, so an unset carrier field reads as Unknown. Its gateway is empty, and
        /// CreateContactFrom never uses it; it returns the bare number instead.
        /// </summary>
        [CarrierInfo("", "Unknown")]
        Unknown,
        [CarrierInfo("sms.3rivers.net", "3 River Wireless")]
        ThreeRiverWireless,
        [CarrierInfo("paging.acswireless.com", "ACS Wireless")]
        ACSWireless,
        [CarrierInfo("message.alltel.com", "Alltel")]
        Alltel,
        /// <summary>
        /// This gateway domain appears again on two later members, so a gateway alone cannot
        /// identify a carrier. Lookups go by enum member or by friendly name.
        /// </summary>
        [CarrierInfo("txt.att.net", "AT&T")]
        ATAndT,
        [CarrierInfo("txt.bellmobility.ca", "Bell Canada")]
        BellCanada,
        /// <summary>
        /// Two later members share this gateway as well, but each has its own friendly name, which
        /// is what GetCarrierFor matches on.
        /// </summary>
        [CarrierInfo("txt.bell.ca", "Bell Mobility")]
        BellMobility,
        [CarrierInfo("blueskyfrog.com", "Blue Sky Frog")]
        BlueSkyFrog,
        [CarrierInfo("sms.bluecell.com", "Bluegrass Cellular")]
        BluegrassCellular,
        [CarrierInfo("myboostmobile.com", "BoostMobile")]
        BoostMobile,
        [CarrierInfo("bplmobile.com", "BPL Mobile")]
        BPLMobile,
        [CarrierInfo("cwwsms.com", "Carolina West Wireless")]
        CarolinaWestWireless,
        [CarrierInfo("mobile.celloneusa.com", "Cellular One")]
        CellularOne,
        [CarrierInfo("csouth1.com", "Cellular South")]
        CellularSouth,
        [CarrierInfo("cwemail.com", "Centennial Wireless")]
        CentennialWireless,
        [CarrierInfo("messaging.centurytel.net", "CenturyTel")]
        CenturyTel,
        [CarrierInfo("txt.att.net", "Cingular")]
        Cingular,
        [CarrierInfo("msg.clearnet.com", "Clearnet")]
        Clearnet,
        [CarrierInfo("comcastpcs.textmsg.com", "Comcast")]
        Comcast,
        [CarrierInfo("corrwireless.net", "Corr Wireless Communications")]
        CorrWirelessCommunications,
        [CarrierInfo("mobile.dobson.net", "Dobson")]
        Dobson,
        [CarrierInfo("sms.edgewireless.com", "Edge Wireless")]
        EdgeWireless,
        /// <summary>
        /// A later member has the same gateway. Friendly names must stay unique, because
        /// GetCarrierFor returns the first member in value order whose name matches and so hides
        /// any later duplicate.
        /// </summary>
        [CarrierInfo("fido.ca", "Fido")]
        Fido,
        [CarrierInfo("sms.goldentele.com", "Golden Telecom")]
        GoldenTelecom,
        [CarrierInfo("messaging.sprintpcs.com", "Helio")]
        Helio,
        [CarrierInfo("text.houstoncellular.net", "Houston Cellular")]
        HoustonCellular,
        [CarrierInfo("ideacellular.net", "Idea Cellular")]
        IdeaCellular,
        [CarrierInfo("ivctext.com", "Illinois Valley Cellular")]
        IllinoisValleyCellular,
        [CarrierInfo("inlandlink.com", "Inland Cellular Telephone")]
        InlandCellularTelephone,
        [CarrierInfo("pagemci.com", "MCI")]
        MCI,
        [CarrierInfo("page.metrocall.com", "Metrocall")]
        Metrocall,
        [CarrierInfo("my2way.com", "Metrocall 2-Way")]
        Metrocall2Way,
        [CarrierInfo("mymetropcs.com", "Metro PCS")]
        MetroPCS,
        [CarrierInfo("fido.ca", "Microcell")]
        Microcell,
        [CarrierInfo("clearlydigital.com", "Midwest Wireless")]
        MidwestWireless,
        [CarrierInfo("mobilecomm.net", "Selravel")]
        Selravel,
        [CarrierInfo("text.mtsmobility.com", "MTS")]
        MTS,
        [CarrierInfo("messaging.nextel.com", "Nextel")]
        Nextel,
        [CarrierInfo("onlinebeep.net", "OnlineBeep")]
        OnlineBeep,
        [CarrierInfo("pcsone.net", "PCS One")]
        PCSOne,
        [CarrierInfo("txt.bell.ca", "President's Choice")]
        PresidentsChoice,
        [CarrierInfo("sms.pscel.com", "Public Service Cellular")]
        PublicServiceCellular,
        [CarrierInfo("qwestmp.com", "Qwest")]
        Qwest,
        /// <summary>
        /// Shares its gateway with the next member, which has a different friendly name.
        /// </summary>
        [CarrierInfo("pcs.rogers.com", "Rogers AT&T Wireless")]
        RogersATAndT,
        [CarrierInfo("pcs.rogers.com", "Rogers Canada")]
        RogersCanada,
        [CarrierInfo("satellink.net", "Satellink")]
        Satellink,
        [CarrierInfo("email.swbw.com", "Southwestern Bell")]
        SouthwesternBell,
        [CarrierInfo("messaging.sprintpcs.com", "Sprint")]
        Sprint,
        /// <summary>
        /// A later member shares this gateway, so a contact built for either carrier gets the same
        /// address.
        /// </summary>
        [CarrierInfo("tms.suncom.com", "Sumcom")]
        Sumcom,
        [CarrierInfo("mobile.surewest.com", "Surewest Communications")]
        SurewestCommunications,
        [CarrierInfo("tmomail.net", "TMobile")]
        TMobile,
        [CarrierInfo("msg.telus.com", "Telus")]
        Telus,
        [CarrierInfo("txt.att.net", "Tracfone")]
        Tracfone,
        [CarrierInfo("tms.suncom.com", "Triton")]
        Triton,
        [CarrierInfo("utext.com", "Unicel")]
        Unicel,
        [CarrierInfo("email.uscc.net", "US Cellular")]
        USCellular,
        [CarrierInfo("txt.bell.ca", "Solo Mobile")]
        SoloMobile,
        [CarrierInfo("uswestdatamail.com", "US West")]
        USWest,
        [CarrierInfo("vtext.com", "Verizon")]
        Verizon,
        [CarrierInfo("vmobl.com", "Virgin Mobile")]
        VirginMobile,
        [CarrierInfo("vmobile.ca", "Vigin Mobile Canada")]
        VirginMobileCanada,
        [CarrierInfo("sms.wcc.net", "West Central Wireless")]
        WestCentralWireless,
        /// <summary>
        /// This is the last member, so it has the highest value. A carrier appended after it takes
        /// the next number without shifting the others.
        /// </summary>
        [CarrierInfo("cellularonewest.com", "Western Wireless")]
        WesternWireless
    }
}
