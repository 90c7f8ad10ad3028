/*
 * Tests AdvancedPokerHandEvaluator through its Instance. Easy must return the plain category
 * rating, while Medium and Hard are pinned to exact numbers preflop and on the river. The chart
 * lookup is checked for a pair, an offsuit hand and unrecognised notation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static AdvancedPokerHandEvaluator;

/// <summary>
/// Hand ratings at each difficulty, the hand categories they rest on and the preflop chart.
/// </summary>
public class AdvancedPokerHandEvaluatorTests
{
    /// <summary>
    /// Loading a scene destroys whatever an earlier test left in the active scene before a new
    /// evaluator is added.
    /// </summary>
    private static AdvancedPokerHandEvaluator CreateEvaluator()
    {
        SceneManager.LoadScene("PlayWithFriends");
        new GameObject().AddComponent<AdvancedPokerHandEvaluator>();
        return Instance;
    }

    // "Ah Kd" is the ace of hearts and the king of diamonds; T is ten.
    private static List<Card> Cards(string text)
    {
        // The rank is its index plus two, so 'T' at index 8 becomes Rank 10, and the suit letters
        // map by position to Clubs, Diamonds, Hearts and Spades. An empty string gives an empty
        // list, which stands for no board.
        return text.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(c => new Card((Rank)("23456789TJQKA".IndexOf(c[0]) + 2), (Suit)"cdhs".IndexOf(c[1])))
            .ToList();
    }

    [Fact]
    public void EasyGivesTheEvaluatorsOwnRating()
    {
        // The ace on the board pairs the hole ace, giving One Pair at 0.2.
        var result = CreateEvaluator().EvaluateHand(Cards("Ah Kd"), Cards("Ac 7s 2d"), DifficultyMode.Easy);

        Assert.Equal(("One Pair", 0.2f), result);
    }

    [Fact]
    public void MediumScalesThePreflopScoreByPosition()
    {
        // With an empty board the hand is preflop, and ace-king offsuit on the button must score
        // 0.31.
        var result = CreateEvaluator().EvaluateHand(Cards("Ah Kd"), Cards(""), DifficultyMode.Medium, Position.BTN);

        Assert.Equal("High Card", result.description);
        Assert.Equal(0.31f, result.advancedStrength, 0.0005f);
    }

    [Fact]
    public void HardWithoutContextUsesTheChartPreflop()
    {
        var result = CreateEvaluator().EvaluateHand(Cards("Ah Kd"), Cards(""), DifficultyMode.Hard, Position.BTN);

        Assert.Equal(0.71f, result.advancedStrength, 0.0005f);
    }

    [Fact]
    public void HardOnTheRiverWeighsTheMadeHandOnTheSameScale()
    {
        // Four sevens would be 0.8 as a plain category rating, but Hard must give 0.881.
        var result = CreateEvaluator().EvaluateHand(Cards("7h 7d"), Cards("7c 2s 9h Kd 7s"), DifficultyMode.Hard,
            Position.CO, Stage.River, 300, 600);

        Assert.Equal("Four of a Kind", result.description);
        Assert.Equal(0.881f, result.advancedStrength, 0.0005f);
    }

    /// <summary>
    /// Each row exercises a harder check: a wheel with the ace playing low, two sets of trips
    /// reading as a full house, a flush beating a nine-high straight, a straight flush beside a
    /// pair of aces, and a royal flush.
    /// </summary>
    [Theory]
    [InlineData("Ah 2c", "3d 4s 5h 9c Kd", "Straight", 0.5f)]
    [InlineData("7h 7d", "7c 9s 9h 9d 2c", "Full House", 0.7f)]
    [InlineData("5h 6h", "7h 8c 9d Kh 2h", "Flush", 0.6f)]
    [InlineData("5s 6s", "7s 8s 9s Ah Ad", "Straight Flush", 0.9f)]
    [InlineData("As Ks", "Qs Js Ts 2h 3d", "Royal Flush", 1.0f)]
    public void BestHandAmongTheCardsIsNamed(string holeCards, string board, string description, float strength)
    {
        var result = CreateEvaluator().EvaluateHand(Cards(holeCards), Cards(board), DifficultyMode.Easy);

        Assert.Equal((description, strength), result);
    }

    [Fact]
    public void ChartRatesPairsOffsuitAndUnknownNotation()
    {
        var evaluator = CreateEvaluator();

        Assert.Equal(0.85f, evaluator.GetDetailedEquityFromChart("AA"), 0.0005f);
        Assert.Equal(0.455f, evaluator.GetDetailedEquityFromChart("72o"), 0.0005f);
        // Empty notation and unrecognised notation both fall back to 0.45.
        Assert.Equal(0.45f, evaluator.GetDetailedEquityFromChart(""));
        Assert.Equal(0.45f, evaluator.GetDetailedEquityFromChart("XY"));
        // The same hole cards score 0.66 here, but 0.71 through Hard on the button.
        Assert.Equal(0.66f, evaluator.CalculatePreFlopEquity(Cards("Ah Kd")), 0.0005f);
    }
}
