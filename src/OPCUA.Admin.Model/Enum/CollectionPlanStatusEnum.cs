/*
 * Lifecycle states of a plan assignment; NotAssigned is -1 and the others run from 0 to 5.
 */
namespace OPCUA.Admin.Model.Enum
{
    public enum CollectionPlanStatusEnum
    {
        NotAssigned = -1,
        AssignedToAgent = 0,
        Stopped = 1,
        Running = 2,
        StopRequested = 3,
        ResetRequested = 4,
        Error = 5
    }
}
