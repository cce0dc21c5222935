namespace Tekla.Technology.Akit.Internal
{
    /// <summary>
    /// Receives the script lines that form scripting writes when a form commits a change.
    /// </summary>
    public interface INewFormScriptSnippetEventHandler
    {
        void Invoke(object sender, INewFormScriptSnippetEventArgs e);
    }
}
