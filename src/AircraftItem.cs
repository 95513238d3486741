/// <summary>
/// Holds one aircraft's ID, name, description and details as plain fields.
/// </summary>
public class AircraftItem
{
	public string ID;
	public string Name;
	public string Description;
	public string Details;
}
