// Stand-in for UnityEngine.UI.Text: a text on screen.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
