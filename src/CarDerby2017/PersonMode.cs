/*
 * Two enums: the person's control modes and the camera modes.
 */
namespace CarDerby2017
{
    public enum PersonMode { FreeWalk, WalkTowardsCar, Drive, Busy }

    public enum CameraType { Idle, FollowCar, FollowPerson, GivingRoundView }
}
