namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// What an effect call carries: Type picks the effect (a SelectiveStringTagsContainer.VisualEffect
    /// tag); subclasses add where and how it shows.
    /// </summary>
    public abstract class VFXParameters
    {
        protected VFXParameters()
        {
        }

        protected VFXParameters(string type)
        {
            Type = type;
        }

        public string Type { get; private set; }

        public void Set(string type)
        {
            Type = type;
        }
    }
}
