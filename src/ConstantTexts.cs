// Home task texts, indexed by UserPrefs.RoundRobin: 0 work, 1 dance club, 2 school, 3 grocery, 4 restaurant.
public static class ConstantTexts {
	/// <summary>
	/// The four arrays each have five entries in the same order, so one index picks a matching
	/// request, accept reply, reject reply and hint.
	/// </summary>
	public static string[] Home_TaskAssign = {
		"Honey, can you drive me to work?",
		"Will you take me to the dance club tonight?",
		"Dad, can you drive us to school?",
		"We are out of food. Can you get groceries?",
		"Let's all go out to the restaurant!" };
	public static string[] Home_PlayerAcceptReply = {
		"Sure, get in the car.",
		"Of course, let's go dancing.",
		"Okay kids, grab your bags.",
		"I'll go to the store now.",
		"Great idea, everyone in the car." };
	public static string[] Home_PlayerRejectReply = {
		"Sorry, not right now.",
		"Not tonight, I'm tired.",
		"Sorry, I can't today.",
		"Maybe later.",
		"Not today, sorry." };
	/// <summary>
	/// Objective line for the task at the same index; index 2 gives the school drive.
	/// </summary>
	public static string[] Home_Hints_OnTaskAssign = {
		"Drive your wife to work.",
		"Drive your wife to the dance club.",
		"Drive the kids to school.",
		"Drive to the grocery store.",
		"Drive the family to the restaurant." };
}
