namespace App.Shared {
    using System.IO;

    /// <summary>
    /// A source of the text sent as the session token header.
    /// </summary>
    internal interface ITextSource
    {
        string GetText();
    } // Interface

    /// <summary>
    /// An object that writes itself out as text, one Name=Value line per field.
    /// </summary>
    public interface IWritable
    {
        void Write(TextWriter writer);
    } // Interface

    public enum ChoiceKind
    {
        AsyncConnectionDetected,
        Part,
        Support,
    } // Enum

    public class MessageBase
    {
        public MessageBase(ChoiceKind kind) {
            this.kind = kind;
        } // Function
        private ChoiceKind kind;
    } // Class

    /// <summary>
    /// The material chosen for the part or the support bay, told apart by its kind.
    /// </summary>
    public sealed class MaterialChoice : MessageBase
    {
        public MaterialChoice(ChoiceKind kind) : base(kind) {
        } // Function
    } // Class
} // Namespace
