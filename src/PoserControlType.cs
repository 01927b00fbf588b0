/// <summary>
/// Lists four kinds of object, model, horse, dragon and vehicle, numbered 0 to 3.
/// </summary>
public enum PoserControlType
{
    eModel,
    eHorse,
    eDragon,
    eVehicle,
}
