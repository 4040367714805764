/*
 * Names the drink ingredients, glass types and garnishes. Each enum's zero member is None, so an
 * unset field of any of these types reads as None.
 */
using Microsoft.Xna.Framework;

namespace BailoutExtreme
{
internal enum Dash {
    None = 0,
    Grenadine,
    Sweet_Sour,
    Lime_Juice,
    Triple_Sec,
    Tabasco_Sauce,
    Worcestershire_Sauce,
    /// <summary>
    /// Shares its name with Mixer.Cola but has value 7 here against 1 there, so casting between the
    /// two enums matches by number, not by name.
    /// </summary>
    Cola,
    Cream,
};

internal enum Mixer {
    None = 0,
    Cola,
    Diet,
    Orange_Juice,
    Tonic_Water,
    Soda_Water,
    Charged_Water,
    Water,
    Lemon_Sour,
    Lime_Juice,
    Crabberry_Juice,
    Grapefruit_Juice,
    Lemon_Lime_Soda,
    Energy_Drink,
    Coconut_Syrup,
    Sweet_Sour,
    Chocolate_Syrup
};

public enum Alcohol {
    None = 0,
    Rum,
    Vodka,
    Whiskey,
    Tequilla,
    Scotch,
    Gin,
    Brandy,
    Amaretto,
    Peach_Schnapps,
    Root_Beer_Shnapps,
    Raspberry_Shnapps,
    Sour_Apple_Shnapps,
    White_Creme_de_Menthe,
    Coconut_Rum,
    Triple_Sec,
    Red_Wine,
    White_Wine,
    Beer,
    Sweet_Vermouth,
    Dry_Vermouth
}

internal enum GlassType {
    None = 0,
    Low_Ball,
    High_Ball,
    Martini,
    Shot,
    Mixing,
    Tall_Cooler,
    Fiesta
};

internal enum Garnish {
    None = 0,
    Orange,
    Lemon_Twist,
    Lime,
    Olive,
    Hazelnuts,
    Celery,
    Cherry,
};
}
