/// <summary>
/// A card's rank; the values are the ranks' numbers, with Ace high at 14.
/// </summary>
public enum Rank
{
    Two = 2, Three, Four, Five, Six, Seven, Eight, Nine, Ten, Jack, Queen, King, Ace
}

/// <summary>
/// A card's suit.
/// </summary>
public enum Suit
{
    Clubs, Diamonds, Hearts, Spades
}

/// <summary>
/// One playing card of a rank and a suit.
/// </summary>
public class Card
{
    public Rank Rank { get; }
    public Suit Suit { get; }

    public Card(Rank rank, Suit suit)
    {
        Rank = rank;
        Suit = suit;
    }
}
