namespace Tekla.Technology.Akit
{
    /// <summary>
    /// A command run on a control of a scripted form through IScript.FormInvoke.
    /// </summary>
    public interface IFormCommand
    {
    }
}
