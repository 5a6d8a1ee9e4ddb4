/// <summary>
/// Task names, with None meaning no task, as in Constants.currentTask.
/// </summary>
public enum TaskName { None, Home_WifeToWork, Home_WifeToDanceClub, Home_KidsToSchool, Home_GroceryStore, Home_FamilyToRestaurant }
