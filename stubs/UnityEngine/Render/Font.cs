// Stand-in for UnityEngine (Unity is not here): Font asset (only its name is used).
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
