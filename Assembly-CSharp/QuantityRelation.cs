/// <summary>
/// Names a one-to-one or one-to-many relation, stored as 0 or 1.
/// </summary>
public enum QuantityRelation
{
    One_One = 0,
    One_Many
}
