// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each entry
// holds its own number as text.
public static class _strings
{
    public static readonly string s5330 = "5330";
    public static readonly string s6404 = "6404";
    public static readonly string s11786 = "11786";
    public static readonly string s15764 = "15764";
    public static readonly string s79520 = "79520";
    public static readonly string s80324 = "80324";
    public static readonly string s80350 = "80350";
    public static readonly string s80370 = "80370";
    public static readonly string s80384 = "80384";
    public static readonly string s80418 = "80418";
    public static readonly string s80450 = "80450";
    public static readonly string s80474 = "80474";
    public static readonly string s80540 = "80540";
    public static readonly string s80554 = "80554";
    public static readonly string s80580 = "80580";
}
