/*
 * Finds the best category among any number of cards by testing from the highest category down, so
 * the first match wins. The tests read only three facts: the rank group sizes, a suit holding five
 * or more cards, and the straight search in GetStraightHigh. The rating is the category index plus
 * one, divided by ten.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Names the best poker hand among the cards given and rates its category from 0.1 (High Card) to
/// 1.0 (Royal Flush).
/// </summary>
public static class PokerHandEvaluator
{
    private static readonly string[] Categories =
    {
        "High Card", "One Pair", "Two Pair", "Three of a Kind", "Straight",
        "Flush", "Full House", "Four of a Kind", "Straight Flush", "Royal Flush"
    };

    public static (string description, float handStrength) GetHandStrength(List<Card> cards)
    {
        // Sorted largest first, so a full house with two side cards gives [3, 2, 1, 1]; an empty
        // list makes groupSizes[0] throw.
        var groupSizes = cards.GroupBy(c => c.Rank).Select(g => g.Count()).OrderByDescending(n => n).ToList();
        // Only the first suit with five or more cards is kept, and its cards alone are searched
        // for a straight flush.
        var flushCards = cards.GroupBy(c => c.Suit).FirstOrDefault(g => g.Count() >= 5)?.ToList();
        int straightFlushHigh = flushCards == null ? 0 : GetStraightHigh(flushCards);
        // A second set of trips also counts as a pair, so 7 7 7 9 9 9 2 rates as a Full House.
        bool secondGroupIsPair = groupSizes.Count > 1 && groupSizes[1] >= 2;

        int category;
        if (straightFlushHigh == (int)Rank.Ace)
            category = 9;
        else if (straightFlushHigh > 0)
            category = 8;
        else if (groupSizes[0] == 4)
            category = 7;
        else if (groupSizes[0] == 3 && secondGroupIsPair)
            category = 6;
        else if (flushCards != null)
            category = 5;
        else if (GetStraightHigh(cards) > 0)
            category = 4;
        else if (groupSizes[0] == 3)
            category = 3;
        else if (groupSizes[0] == 2 && secondGroupIsPair)
            category = 2;
        else if (groupSizes[0] == 2)
            category = 1;
        else
            category = 0;

        // Example: a Flush is index 5, so it is rated (5 + 1) / 10 = 0.6.
        return (Categories[category], (category + 1) / 10f);
    }

    // The highest card of the best five-card run, 0 when there is none; an ace also plays low.
    private static int GetStraightHigh(List<Card> cards)
    {
        var ranks = new HashSet<int>(cards.Select(c => (int)c.Rank));
        if (ranks.Contains((int)Rank.Ace))
            ranks.Add(1);

        for (int high = (int)Rank.Ace; high >= 5; high--)
        {
            // Example: A 2 3 4 5 gives the ranks 1 to 5, which match only once high reaches 5.
            if (Enumerable.Range(high - 4, 5).All(ranks.Contains))
                return high;
        }

        return 0;
    }
}
