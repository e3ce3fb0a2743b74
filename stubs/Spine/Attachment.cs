// Stand-in for the Spine runtime (spine-csharp): something a slot shows, known by its name.
namespace Spine
{
    public abstract class Attachment
    {
        protected Attachment(string name)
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
