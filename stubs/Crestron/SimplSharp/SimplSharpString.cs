// Stand-in for Crestron.SimplSharp.SimplSharpString, the string type of SIMPL# delegates seen from SIMPL+.
namespace Crestron.SimplSharp
{
    public class SimplSharpString
    {
        readonly string _text;
        public SimplSharpString(string text) { _text = text ?? ""; }
        public override string ToString() { return _text; }
        public static implicit operator SimplSharpString(string s) { return new SimplSharpString(s); }
    }
}
