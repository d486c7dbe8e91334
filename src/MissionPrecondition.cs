/*
 * A precondition that is always met, for missions with no requirement.
 */
using UnityEngine;

public class MissionPrecondition : IMissionPrecondition {

    public bool CheckPrecondition()
    {
        return true;
    }
}
