// Session state shared between scenes (not saved).
public static class Constants {
	public static bool isTaskAssigned;
	/// <summary>
	/// None while no task runs; the task clock sets it back to None on timeout.
	/// </summary>
	public static TaskName currentTask = TaskName.None;
	/// <summary>
	/// An absolute Time.time in seconds, compared by that clock.
	/// </summary>
	public static float endTimeForActiveTask;
	public static bool showLevelCompleteOnSceneChange;
	public static string msgLevelComplete;
	public static int rewardLevelComplete;
	public static bool isRun;
	public static bool userCanControl = true;
}
