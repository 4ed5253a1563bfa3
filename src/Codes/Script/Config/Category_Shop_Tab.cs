/// <summary>
/// Shop tab ids: the fragment shop tab is 4.
/// </summary>
public enum Category_Shop_Tab
{
    Fragment_Shop = 4
}
