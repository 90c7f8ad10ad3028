/*
 * Scores a poker hand as a (description, strength) pair at one of three difficulty levels. Easy
 * returns PokerHandEvaluator.GetHandStrength on all cards unchanged. Medium blends that strength
 * with a hole-card heuristic scaled by seat. Hard takes a weighted sum of eleven factors: base
 * strength, chart or post-flop equity, seat, stack-to-pot ratio, draws, and several multipliers
 * read from a StrategicContext. Most of these factors are multipliers centred on 1 rather than
 * probabilities. Helpers index holeCards[0] and holeCards[1] directly, so callers must pass at
 * least two hole cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdvancedPokerHandEvaluator : MonoBehaviour
{
    public static AdvancedPokerHandEvaluator Instance { get; private set; }

    private void Awake()
    {
        // Only the first instance to wake sets Instance; later instances leave it as it is and are
        // not destroyed.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    #region Перечисления и вспомогательные классы
    public enum DifficultyMode { Easy, Medium, Hard }
    public enum Position { None, UTG, MP, CO, BTN, SB, BB }
    public enum Stage { PreFlop, Flop, Turn, River }
    public enum GameType { CashGame, Tournament }
    public enum TournamentStage { Early, Middle, Late, FinalTable, Bubble }
    public enum OpponentType { Tight, Loose, Aggressive, Passive, Unknown }

    /// <summary>
    /// With no values set, GameType is CashGame (its first member), so ICM and tournament-stage
    /// factors stay at 1. BigBlinds is 0, which CalculateStackPressure treats as under 10 and
    /// scores 1.3.
    /// </summary>
    public class StrategicContext
    {
        public GameType GameType { get; set; }
        public TournamentStage TournamentStage { get; set; }
        public int BigBlinds { get; set; }
        public int CurrentPlace { get; set; }
        public int PlayersRemaining { get; set; }
        public int NumRaises { get; set; }
        public bool IsIsolationPlay { get; set; }
        public List<int> TournamentPayouts { get; set; } = new List<int>();
        public List<int> PlayerStacks { get; set; } = new List<int>();
        public List<Position> RaisedPositions { get; set; } = new List<Position>();
        public Dictionary<Position, OpponentType> OpponentProfiles { get; set; } = new Dictionary<Position, OpponentType>();
    }
    #endregion

    #region Основные методы класса

    /// <summary>
    /// Основной метод для оценки руки с вариативной сложностью
    /// </summary>
    public (string description, float advancedStrength) EvaluateHand(
        List<Card> holeCards,
        List<Card> communityCards,
        DifficultyMode mode,
        Position position = Position.None,
        Stage stage = Stage.PreFlop,
        int potSize = 0,
        int stackSize = 0,
        StrategicContext context = null)
    {
        switch (mode)
        {
            case DifficultyMode.Easy:
                return PokerHandEvaluator.GetHandStrength(holeCards.Concat(communityCards).ToList());
            case DifficultyMode.Medium:
                return EvaluateMediumDifficulty(holeCards, communityCards, position);
            case DifficultyMode.Hard:
                // A null context is replaced with a default one, because every Hard helper
                // dereferences it.
                return EvaluateHardDifficulty(holeCards, communityCards, position, stage, potSize, stackSize, context ?? new StrategicContext());
            default:
                throw new ArgumentException("Invalid difficulty mode");
        }
    }

    /// <summary>
    /// Реализация для среднего уровня сложности
    /// </summary>
    private (string description, float advancedStrength) EvaluateMediumDifficulty(
        List<Card> holeCards,
        List<Card> communityCards,
        Position position)
    {
        // Для среднего уровня добавляем базовую позиционную корректировку
        var basicResult = PokerHandEvaluator.GetHandStrength(holeCards.Concat(communityCards).ToList());
        string description = basicResult.description;
        float baseStrength = basicResult.handStrength;

        // Простейшая позиционная корректировка
        float basicEquity = CalculateBasicEquity(holeCards);
        float positionMultiplier = GetBasicPositionMultiplier(position);
        // Example: AA under the gun has basic equity 0.6 and multiplier 0.8, so the result is 0.4
        // × base + 0.288.
        float advancedStrength = baseStrength * 0.4f + (basicEquity * 0.6f * positionMultiplier);

        return (description, advancedStrength);
    }

    /// <summary>
    /// Реализация полной стратегии
    /// </summary>
    private (string description, float advancedStrength) EvaluateHardDifficulty(
        List<Card> holeCards,
        List<Card> communityCards,
        Position position,
        Stage stage,
        int potSize,
        int stackSize,
        StrategicContext context)
    {
        var basicResult = PokerHandEvaluator.GetHandStrength(holeCards.Concat(communityCards).ToList());
        string description = basicResult.description;
        float baseStrength = basicResult.handStrength;

        // Все актуальные расчеты из нашего алгоритма
        float equity = CalculateComplexEquity(holeCards, communityCards, stage);
        float positionValue = CalculatePositionValue(position, stage);
        float stackFactor = CalculateStackToPotRatio(potSize, stackSize);
        float drawingPotential = CalculateDrawingPotential(holeCards, communityCards);

        // Стратегический контекст
        float rangeAdvantage = CalculateRangeAdvantage(holeCards, position, context);
        float icmPressure = CalculateICMPressure(context);
        float opponentAdjustment = CalculateOpponentBasedAdjustment(position, context);
        float stackPressure = CalculateStackPressure(context);
        float tournamentStageImpact = CalculateTournamentStageImpact(context);
        float metaGameAdjustment = CalculateMetaGameAdjustment(context);

        // The weights add up to exactly 1.0, so if every factor were 1 the result would be 1.
        // Before the flop, drawingPotential is 0 and contributes nothing.
        float combinedStrength = (baseStrength * 0.15f) +
                               (equity * 0.25f) +
                               (positionValue * 0.1f) +
                               (stackFactor * 0.1f) +
                               (drawingPotential * 0.1f) +
                               (rangeAdvantage * 0.1f) +
                               (icmPressure * 0.05f) +
                               (opponentAdjustment * 0.05f) +
                               (stackPressure * 0.05f) +
                               (tournamentStageImpact * 0.03f) +
                               (metaGameAdjustment * 0.02f);

        return (description, combinedStrength);
    }

    #endregion

    #region Вспомогательные методы

    /// <summary>
    /// Each A, K, Q or J adds 0.15 and a pair adds 0.3. Two cards can reach at most 0.6 (AA to JJ),
    /// so the cap at 1 only matters for longer lists.
    /// </summary>
    private float CalculateBasicEquity(List<Card> holeCards)
    {
        float equity = 0f;
        var strongRanks = new HashSet<Rank> { Rank.Ace, Rank.King, Rank.Queen, Rank.Jack };

        foreach (var card in holeCards)
        {
            if (strongRanks.Contains(card.Rank))
                equity += 0.15f;
        }

        if (holeCards[0].Rank == holeCards[1].Rank)
            equity += 0.3f;

        return Mathf.Min(equity, 1f);
    }

    private float GetBasicPositionMultiplier(Position position)
    {
        return position switch
        {
            Position.UTG => 0.8f,
            Position.MP => 1f,
            Position.CO => 1.2f,
            Position.BTN => 1.5f,
            Position.SB => 0.7f,
            Position.BB => 0.9f,
            _ => 1f
        };
    }

    #endregion

    #region Продвинутые методы из нашего алгоритма

    /// <summary>
    /// Multiplies 1.2 for each raiser whose range contains our hand and 0.8 for each one whose
    /// range does not. Example: AKo facing UTG and BTN gives 1.2 × 1.2 = 1.44, then ×0.8 for
    /// multiple raisers, giving 1.152. With no raisers the result is 1, or 1.2 in an isolation
    /// spot.
    /// </summary>
    private float CalculateRangeAdvantage(List<Card> holeCards, Position position, StrategicContext context)
    {
        float advantage = 1f;

        foreach (var raisedPosition in context.RaisedPositions)
        {
            var theirRange = GetPositionalRange(raisedPosition, context);
            advantage *= EvaluateRangeVsRange(holeCards, theirRange);
        }

        if (context.RaisedPositions.Count > 1)
            advantage *= 0.8f;

        if (context.IsIsolationPlay)
            advantage *= 1.2f;

        return advantage;
    }

    /// <summary>
    /// Bubble and FinalTable are distinct stages, so at most one of the two adjustments below
    /// applies.
    /// </summary>
    private float CalculateICMPressure(StrategicContext context)
    {
        if (context.GameType != GameType.Tournament) return 1f;

        float icmFactor = 1f;

        if (context.TournamentStage == TournamentStage.Bubble)
        {
            // BigBlinds is our stack in big blinds; below 15 we are the short stack.
            icmFactor *= context.BigBlinds < 15 ? 0.7f : 1.1f;
        }

        if (context.TournamentStage == TournamentStage.FinalTable)
        {
            // CurrentPlace counts from 1; third place or below, or no place set, gives 0.8.
            icmFactor *= context.CurrentPlace switch
            {
                1 => 1.2f,
                2 => 0.9f,
                _ => 0.8f
            };
        }

        return icmFactor;
    }

    /// <summary>
    /// Only opponents that act after the hero are counted. Array.IndexOf returns -1 for
    /// Position.None, so a hero at None counts every listed opponent, and an opponent keyed None is
    /// never counted.
    /// </summary>
    private float CalculateOpponentBasedAdjustment(Position position, StrategicContext context)
    {
        float adjustment = 1f;

        foreach (var opponent in context.OpponentProfiles)
        {
            if (IsPositionToAct(position, opponent.Key))
            {
                adjustment *= GetOpponentTypeAdjustment(opponent.Value);
            }
        }

        return adjustment;
    }

    /// <summary>
    /// Example: 15 big blinds gives 1.2. Exactly 100 stays at 1, because the reduction needs more
    /// than 100.
    /// </summary>
    private float CalculateStackPressure(StrategicContext context)
    {
        float pressure = 1f;

        if (context.BigBlinds < 10)
            pressure *= 1.3f;
        else if (context.BigBlinds < 20)
            pressure *= 1.2f;
        else if (context.BigBlinds > 100)
            pressure *= 0.9f;

        return pressure;
    }

    private float CalculateTournamentStageImpact(StrategicContext context)
    {
        if (context.GameType != GameType.Tournament) return 1f;

        return context.TournamentStage switch
        {
            TournamentStage.Early => 1f,
            TournamentStage.Middle => 1.1f,
            TournamentStage.Late => 1.2f,
            TournamentStage.Bubble => 0.8f,
            TournamentStage.FinalTable => 1.3f,
            _ => 1f
        };
    }

    /// <summary>
    /// Three or more raises, and any negative count, fall to 0.7. Isolation play also raises
    /// CalculateRangeAdvantage, so it is counted twice in the Hard total.
    /// </summary>
    private float CalculateMetaGameAdjustment(StrategicContext context)
    {
        float adjustment = 1f;

        adjustment *= context.NumRaises switch
        {
            0 => 1f,
            1 => 0.9f,
            2 => 0.8f,
            _ => 0.7f
        };

        if (context.IsIsolationPlay)
            adjustment *= 1.2f;

        return adjustment;
    }

    private float GetOpponentTypeAdjustment(OpponentType type)
    {
        return type switch
        {
            OpponentType.Tight => 1.1f,
            OpponentType.Loose => 0.9f,
            OpponentType.Aggressive => 0.85f,
            OpponentType.Passive => 1.15f,
            _ => 1f
        };
    }

    /// <summary>
    /// Acting order runs from UTG to BB; a villain with a higher index acts later.
    /// </summary>
    private bool IsPositionToAct(Position hero, Position villain)
    {
        var order = new[] { Position.UTG, Position.MP, Position.CO, Position.BTN, Position.SB, Position.BB };
        int heroIdx = Array.IndexOf(order, hero);
        int villainIdx = Array.IndexOf(order, villain);
        return villainIdx > heroIdx;
    }

    /// <summary>
    /// The strings use the same notation GetHandNotation produces ("AA", "AKs", "AKo"). SB, BB and
    /// None fall back to the three top pairs.
    /// </summary>
    private List<string> GetPositionalRange(Position position, StrategicContext context)
    {
        return position switch
        {
            Position.UTG => new List<string> { "AA", "KK", "QQ", "AKs", "AKo" },
            Position.MP => new List<string> { "AA", "KK", "QQ", "JJ", "AKs", "AKo", "AQs" },
            Position.CO => new List<string> { "AA", "KK", "QQ", "JJ", "TT", "AKs", "AKo", "AQs", "AQo", "AJs" },
            Position.BTN => new List<string> { "AA", "KK", "QQ", "JJ", "TT", "99", "AKs", "AKo", "AQs", "AQo", "AJs", "ATs" },
            _ => new List<string> { "AA", "KK", "QQ" }
        };
    }

    /// <summary>
    /// The test is an exact string match on our two-card notation, so suitedness matters: AKs and
    /// AKo are separate entries.
    /// </summary>
    private float EvaluateRangeVsRange(List<Card> holeCards, List<string> opponentRange)
    {
        string ourHand = GetHandNotation(holeCards[0], holeCards[1]);
        return opponentRange.Contains(ourHand) ? 1.2f : 0.8f;
    }

    #endregion

    #region Калькулятор эквити

    /// <summary>
    /// Pre-flop equity comes from the static chart. Later streets derive equity from the made-hand
    /// strength of all cards.
    /// </summary>
    private float CalculateComplexEquity(List<Card> holeCards, List<Card> communityCards, Stage stage)
    {
        if (stage == Stage.PreFlop)
            return CalculatePreFlopEquity(holeCards);

        return CalculatePostFlopEquity(holeCards, communityCards, stage);
    }

    public float CalculatePreFlopEquity(List<Card> holeCards)
    {
        string handNotation = GetHandNotation(holeCards[0], holeCards[1]);
        return GetDetailedEquityFromChart(handNotation);
    }

    /// <summary>
    /// The PreFlop stage never reaches here, so the switch covers only the post-flop streets. With
    /// outs at 1, a flop made strength of 0.5 gives 0.3 + 0.4 = 0.7, and a turn made strength of
    /// 0.5 gives 0.4 + 0.2 = 0.6.
    /// </summary>
    private float CalculatePostFlopEquity(List<Card> holeCards, List<Card> communityCards, Stage stage)
    {
        float baseEquity = 0f;
        float madeHandStrength = EvaluateMadeHand(holeCards, communityCards);
        int outs = 1;

        switch (stage)
        {
            case Stage.Flop:
                baseEquity = (madeHandStrength * 0.6f) + (outs * 0.4f);
                break;
            case Stage.Turn:
                baseEquity = (madeHandStrength * 0.8f) + (outs * 0.2f);
                break;
            case Stage.River:
                baseEquity = madeHandStrength;
                break;
        }

        return baseEquity;
    }

    /// <summary>
    /// Example: the button on the river gives 1.15 × 1.2 = 1.38. An unmapped position such as None
    /// uses 1.0.
    /// </summary>
    private float CalculatePositionValue(Position position, Stage stage)
    {
        var positionValues = new Dictionary<Position, float>
        {
            { Position.UTG, 0.85f },
            { Position.MP, 0.9f },
            { Position.CO, 1.05f },
            { Position.BTN, 1.15f },
            { Position.SB, 0.95f },
            { Position.BB, 1.0f }
        };

        float stageMultiplier = stage switch
        {
            Stage.PreFlop => 1.0f,
            Stage.Flop => 1.1f,
            Stage.Turn => 1.15f,
            Stage.River => 1.2f,
            _ => 1.0f
        };

        return positionValues.GetValueOrDefault(position, 1.0f) * stageMultiplier;
    }

    /// <summary>
    /// A zero pot returns 1, which also avoids dividing by zero. Example: stack 500 with pot 200
    /// gives a ratio of 2.5 and a result of 1.2; stack 1400 with pot 200 gives 7 and a result of
    /// 0.8.
    /// </summary>
    private float CalculateStackToPotRatio(int potSize, int stackSize)
    {
        if (potSize == 0) return 1f;

        float ratio = (float)stackSize / potSize;

        if (ratio < 3) return 1.2f;
        if (ratio < 7) return 1.0f;
        return 0.8f;
    }

    /// <summary>
    /// Before the flop this returns 0. The maximum is 0.8 × 0.4 + 0.8 × 0.4 + 0.6 × 0.2 = 0.76.
    /// </summary>
    private float CalculateDrawingPotential(List<Card> holeCards, List<Card> communityCards)
    {
        if (communityCards.Count == 0) return 0f;

        float potential = 0f;

        // Проверка флешевого дро
        float flushDrawValue = EvaluateFlushDraw(holeCards, communityCards);
        if (flushDrawValue > 0f)
        {
            potential += flushDrawValue * 0.4f; // Вес флешевого дро
        }

        // Проверка стритового дро
        float straightDrawValue = EvaluateStraightDraw(holeCards, communityCards);
        if (straightDrawValue > 0f)
        {
            potential += straightDrawValue * 0.4f; // Вес стритового дро
        }

        // Проверка оверкартов
        float overcardsValue = EvaluateOvercards(holeCards, communityCards);
        if (overcardsValue > 0f)
        {
            potential += overcardsValue * 0.2f; // Вес оверкартов
        }

        return potential;
    }

    /// <summary>
    /// Suit groups are checked in order of first appearance, and the first one with exactly four or
    /// three cards decides the result. A suit with five or more cards matches neither check.
    /// </summary>
    private float EvaluateFlushDraw(List<Card> holeCards, List<Card> communityCards)
    {
        var allCards = holeCards.Concat(communityCards).ToList();
        var suits = allCards.GroupBy(c => c.Suit);

        foreach (var suitGroup in suits)
        {
            int count = suitGroup.Count();

            if (count == 4) // Флешевое дро
                return 0.8f;

            if (count == 3) // Три карты одной масти
                return 0.4f;
        }

        return 0f;
    }

    /// <summary>
    /// Ranks are de-duplicated and sorted, then every window of four is checked. A span of 3 means
    /// four consecutive ranks, e.g. 5-6-7-8 gives 0.8. A span of 4 means four ranks with one gap,
    /// e.g. 5-6-8-9 gives 0.4.
    /// </summary>
    private float EvaluateStraightDraw(List<Card> holeCards, List<Card> communityCards)
    {
        var allRanks = holeCards.Concat(communityCards)
                               .Select(c => (int)c.Rank)
                               .Distinct()
                               .OrderBy(r => r)
                               .ToList();

        // Проверка на открытое дро (4 карты подряд)
        for (int i = 0; i < allRanks.Count - 3; i++)
        {
            if (allRanks[i + 3] - allRanks[i] == 3) // Открытое дро
                return 0.8f;
        }

        // Проверка на закрытое дро
        for (int i = 0; i < allRanks.Count - 3; i++)
        {
            if (allRanks[i + 3] - allRanks[i] == 4) // Закрытое дро
                return 0.4f;
        }

        return 0f;
    }

    /// <summary>
    /// Each hole card ranked above the highest board card adds 0.3, so two overcards give 0.6.
    /// </summary>
    private float EvaluateOvercards(List<Card> holeCards, List<Card> communityCards)
    {
        if (communityCards.Count == 0) return 0f;

        int boardHighCard = communityCards.Max(c => (int)c.Rank);
        int overcardsCount = holeCards.Count(c => (int)c.Rank > boardHighCard);

        return overcardsCount * 0.3f;
    }

    /// <summary>
    /// Reads only the first two characters as ranks, plus an optional third 's' for suited.
    /// Anything that is too short or has unknown rank characters returns 0.45.
    /// </summary>
    public float GetDetailedEquityFromChart(string handNotation)
    {
        if (string.IsNullOrEmpty(handNotation) || handNotation.Length < 2)
            return 0.45f;

        char card1 = handNotation[0];
        char card2 = handNotation[1];
        bool isSuited = handNotation.Length > 2 && handNotation[2] == 's';

        var rankValues = new Dictionary<char, int>
    {
        {'A', 14}, {'K', 13}, {'Q', 12}, {'J', 11}, {'T', 10},
        {'9', 9}, {'8', 8}, {'7', 7}, {'6', 6}, {'5', 5},
        {'4', 4}, {'3', 3}, {'2', 2}
    };

        if (!rankValues.ContainsKey(card1) || !rankValues.ContainsKey(card2))
            return 0.45f;

        int rank1 = rankValues[card1];
        int rank2 = rankValues[card2];

        // Пары
        if (card1 == card2)
        {
            // Pairs lose 0.03 per step below aces: AA is 0.85 and 22 is 0.85 − 0.36 = 0.49.
            return 0.85f - 0.03f * (14 - rank1);
        }

        // Сортируем ранги по убыванию
        if (rank1 < rank2)
        {
            int temp = rank2;
            rank2 = rank1;
            rank1 = temp;
        }

        // Одномастные
        if (isSuited)
        {
            const float baseSuited = 0.67f;
            float highCardPenalty = (14 - rank1) * 0.01f; // Штраф за невысокую старшую карту
            float gapPenalty = (rank1 - rank2 - 1) * 0.02f; // Штраф за разрыв между картами

            // Example: T9s is 0.67 − 0.04 − 0 = 0.63, and no suited hand scores below 0.45.
            return Math.Max(0.45f, baseSuited - highCardPenalty - gapPenalty);
        }

        // Разномастные
        const float baseOffsuit = 0.66f;
        float highCardPenaltyOffsuit = (14 - rank1) * 0.015f;
        float gapPenaltyOffsuit = (rank1 - rank2 - 1) * 0.025f;

        // Example: 72o is 0.66 − 7 × 0.015 − 4 × 0.025 = 0.455, just above the 0.45 floor.
        return Math.Max(0.45f, baseOffsuit - highCardPenaltyOffsuit - gapPenaltyOffsuit);
    }

    /// <summary>
    /// Logs each sample hand's chart equity as a percentage with one decimal place.
    /// </summary>
    public void TestEquityCalculator()
    {
        string[] testHands = { "AA", "KK", "AKs", "AKo", "T9s", "72o" };

        foreach (var hand in testHands)
        {
            float equity = GetDetailedEquityFromChart(hand);
            Debug.Log($"{hand}: {equity:P1}");
        }
    }


    #endregion

    #region Остальные вспомогательные методы

    /// <summary>
    /// Hole cards come first, then board cards, in one list sized up front. Only the numeric
    /// strength is kept.
    /// </summary>
    private float EvaluateMadeHand(List<Card> holeCards, List<Card> communityCards)
    {
        // Создаем списки без лишних аллокаций
        List<Card> allCards = new List<Card>(holeCards.Count + communityCards.Count);

        for (int i = 0; i < holeCards.Count; i++)
            allCards.Add(holeCards[i]);

        for (int i = 0; i < communityCards.Count; i++)
            allCards.Add(communityCards[i]);

        return PokerHandEvaluator.GetHandStrength(allCards).handStrength;
    }

    /// <summary>
    /// The pair check comes before the suffix, so pairs get no 's' or 'o' (e.g. "QQ"), while
    /// unpaired hands list the higher rank first (e.g. "AKs").
    /// </summary>
    private string GetHandNotation(Card card1, Card card2)
    {
        var highCard = card1.Rank > card2.Rank ? card1 : card2;
        var lowCard = card1.Rank > card2.Rank ? card2 : card1;
        string suited = card1.Suit == card2.Suit ? "s" : "o";

        if (card1.Rank == card2.Rank)
            return GetRankNotation(card1.Rank) + GetRankNotation(card2.Rank);

        return GetRankNotation(highCard.Rank) + GetRankNotation(lowCard.Rank) + suited;
    }

    /// <summary>
    /// Ten through Ace map to letters; every other rank becomes its integer value as text.
    /// </summary>
    private string GetRankNotation(Rank rank)
    {
        return rank switch
        {
            Rank.Ace => "A",
            Rank.King => "K",
            Rank.Queen => "Q",
            Rank.Jack => "J",
            Rank.Ten => "T",
            _ => ((int)rank).ToString()
        };
    }
    #endregion
}
