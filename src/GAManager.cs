/*
 * Singleton that passes design and error events to the GameAnalytics SDK unchanged.
 */
using GameAnalyticsSDK;

public class GAManager : SingeltonBase<GAManager> {
	public void LogDesignEvent(string eventName) {
		GameAnalytics.NewDesignEvent(eventName);
	}

	public void LogErrorEvent(string message) {
		GameAnalytics.NewErrorEvent(message);
	}
}
