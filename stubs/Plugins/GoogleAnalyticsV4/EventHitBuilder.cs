// Stand-in for the Google Analytics V4 plug-in (EventHitBuilder): holds an event's category, action, label and value.
public class EventHitBuilder {
	string eventCategory = "";
	string eventAction = "";
	string eventLabel;
	long eventValue;

	public EventHitBuilder SetEventCategory(string eventCategory) {
		this.eventCategory = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction) {
		this.eventAction = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel(string eventLabel) {
		this.eventLabel = eventLabel;
		return this;
	}

	public EventHitBuilder SetEventValue(long eventValue) {
		this.eventValue = eventValue;
		return this;
	}
}
