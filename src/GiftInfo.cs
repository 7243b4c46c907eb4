/*
 * Holds a gift's analytics kind and its sender's ID, both fixed once the constructor sets them.
 */
using UnityEngine;
using brasatia.analytics;

public class GiftInfo
{
    public readonly brasatia.analytics.GiftType Kind;

    public readonly string SenderId;

    public GiftInfo(brasatia.analytics.GiftType type, string senderID)
    {
        this.Kind = type;
        this.SenderId = senderID;
    }
}
