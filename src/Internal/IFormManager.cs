namespace Tekla.Technology.Akit.Internal
{
    /// <summary>
    /// Keeps the scripted forms of the process and runs form commands on them.
    /// </summary>
    public interface IFormManager
    {
        void RegisterAkitForm(IAkitForm akitForm);

        void UnregisterAkitForm(IAkitForm akitForm);

        object Invoke(string groupName, string formName, string controlName, IFormCommand formCommand);

        void SubscribeNewFormScriptSnippetEvent(INewFormScriptSnippetEventHandler handler);

        void UnsubscribeNewFormScriptSnippetEvent(INewFormScriptSnippetEventHandler handler);
    }
}
