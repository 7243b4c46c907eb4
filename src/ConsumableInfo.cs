/*
 * Pairs a consumable item with an integer price; both are fixed at construction.
 */
using UnityEngine;

public class ConsumableInfo
{
    public readonly ConsumableItem Item;

    public readonly int Price;
    public ConsumableInfo(ConsumableItem item, int price)
    {
        this.Item = item;
        this.Price = price;
    }
}
