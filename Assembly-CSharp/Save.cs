/// <summary>
/// Shared enums for object kinds, language, building tags and sizes, gender and body parts.
/// LanguageType and Gender start with Null, so their default value is Null.
/// </summary>
public enum ObjectType
{
    Props,
    Role,
}
public enum LanguageType
{
    Null,
    EN,
    CN
}
public enum BuildTag
{
    NotEnter,
    Houses,
    Hospital,
    Police,
    GunShop,
    School,
    Restaurant,
    Shop,
}
public enum BuildSize
{
    _2x3,
    _4x6
}
public enum Gender
{
    Null,
    Male,
    Female
}
public enum BodyParts
{
    Head,
    UpperBody,
    Leg,
}
