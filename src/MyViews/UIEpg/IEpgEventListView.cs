/*
 * Contract for an EPG event list that extends the base list key owner: callers load events with
 * SetNodes, then seek or query by UTC time.
 */
using System;
using System.Collections.Generic;
using UIC.UIElemetModels.BaseListKeyImp;

namespace PriroRel.MyViews.UIEPG
{
    interface IEpgEventListView : IBaseListKeyImpOwner
    {
        void SetNodes(List<BaseTypes.EpgEvent> events);

        bool GotoUtcTime(DateTime utc, bool isFocus, bool nearIsGood);

        bool IsNoEvents();

        void UpdateRecordInterval();

        DateTime GetMarkerUtcTimeOrMin();
    }
}
