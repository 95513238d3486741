/// <summary>
/// Button variant of the in-level control. It adds nothing to its base.
/// </summary>
public class SingleControlManager_Button : SingleControlManager
{
}
