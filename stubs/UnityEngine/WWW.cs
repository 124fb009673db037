// Stand-in for Unity's WWW download: there is no network, so a picture URL loads as a blank texture at once.
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public string url { get; private set; }
        public Texture2D texture { get; private set; }
        public override bool keepWaiting { get { return false; } }

        public WWW(string url)
        {
            this.url = url;
            texture = new Texture2D { name = url };
        }
    }
}
