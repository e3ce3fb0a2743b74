// Stand-in for the Spine runtime (spine-csharp): an event fired by an animation (no timeline here fires one).
namespace Spine
{
    public class Event
    {
        public Event(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
