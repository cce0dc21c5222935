namespace Tekla.Technology.Akit.Internal
{
    /// <summary>
    /// A scripted form as the form scripting add-on creates it.
    /// </summary>
    public interface IAkitFormContainer : IAkitForm
    {
    }
}
