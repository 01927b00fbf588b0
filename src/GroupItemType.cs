public enum GroupItemType
{
    eModel,
    eProp,
    eHorse,
    eDragon,
    eVehicle,
}
