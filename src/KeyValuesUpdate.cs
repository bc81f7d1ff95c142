/*
 * Defines the message object passed to C_MsgEvent listeners and the keys they are registered
 * under.
 */
namespace WELRINOR
{
    /// <summary>One message: its key and its value.</summary>
    public class KeyValuesUpdate
    {
        public string Key;
        /// <summary>
        /// Values is untyped; a listener casts it to what the sender put in, such as an int id.
        /// </summary>
        public object Values;

        public KeyValuesUpdate(string key, object values)
        {
            Key = key;
            Values = values;
        }
    }

    public enum Enum_EvenKey
    {
        UI,
        GameEnd,
        Player,
        Bullet,
        Unit,
        Camera,
        Effect,
        BattleEven,
        DrawCardTime,
        UICard,
        BattleWin,
        Rank,
        MazeEven,
        MazeEvenCall,
        HeroStart,
        Achieve,
    }
}
