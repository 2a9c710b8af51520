// Stand-in for Unity's TextAsset (UnityEngine): the text of a Resources .json file.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }
}
