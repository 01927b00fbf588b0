public enum DressCategory
{
    Nude = 0,
}
