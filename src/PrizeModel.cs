/// <summary>
/// Holds one chosen prize item together with a weighted list of items.
/// </summary>
public class PrizeModel
{
    public WeightItem prize;
    public WeightList items;
}
