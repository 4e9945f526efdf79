/*
 * Shows a list of finished race events as dialogs one after another. ShowQueuedEvent shows the
 * entry at currentIndex and passes itself as the dialog's close callback, so each closed dialog
 * leads to the next. One static instance is kept: every constructor replaces it, GetInstance
 * creates an empty one on demand, and Kill clears the list and drops the reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndEventFlowController {
    public int currentIndex = 0;
    public List<Data.RaceEventBase> eventList = new List<Data.RaceEventBase>();
    static EndEventFlowController _instance;


    public EndEventFlowController() {
        if (_instance != null)
        {
            _instance = null;
        }
        _instance = this;
    }

    public EndEventFlowController(List<Data.RaceEventBase> in_EventList) {
        eventList = in_EventList;
    
        if (_instance != null)
        {
            _instance = null;
        }
        _instance = this;
    }

    public static EndEventFlowController GetInstance()
    {
        if (_instance == null) {
            // The constructor stores itself in _instance, so the result of new is not needed here.
            new EndEventFlowController();
        }
        return _instance;
    }
    

    public void ShowQueuedEvent() {
        if (currentIndex < eventList.Count)
        {
            Data.RaceEventBase current = eventList[currentIndex];
            object parameter = null;
            EventDialogType dialogType = EventDialogType.NONE;
            switch (current.eventType)
            {
                case RaceEventType.COOP:
                    // For example a score of 80 against a target of 100 shows the dialog without
                    // the completed state; 100 or more shows it as completed.
                    bool completed = ((Data.RaceEventCoop)current).currentScore >= ((Data.RaceEventCoop)current).targetScore;
                    parameter = new CoopEventDialog.Parameter() { showComplete = completed, data = (Data.RaceEventCoop)current };
                    dialogType = EventDialogType.Coop;
                    break;
                case RaceEventType.Team_2P:
                    parameter = new TeamEventDialog.Parameter() { showComplete = true, eventType = RaceEventType.Team_2P, data = (Data.RaceEventTeam_2p)current };
                    dialogType = EventDialogType.Team;
                    break;
                case RaceEventType.Team_4P:
                    parameter = new TeamEventDialog.Parameter() { showComplete = true, eventType = RaceEventType.Team_4P, data = (Data.RaceEventTeam_4p)current };
                    dialogType = EventDialogType.Team;
                    break;

                // Other event types reach ShowEvent with a null parameter and
                // EventDialogType.NONE.
                default:
                    break;
            }
            DialogController.ShowEvent(parameter, dialogType, delegate { ShowQueuedEvent(); });
            // The index moves past the entry just shown; once it reaches Count, later calls do
            // nothing.
            currentIndex++;
        }
    }

    public void Kill()
    {
        // currentIndex is not reset, but with the list emptied, ShowQueuedEvent on this object
        // does nothing.
        eventList.Clear();
        _instance = null;
    }
}
