/*
 * Declares KeyBindEditorMode, a class with no members.
 */
namespace Platforms{
    public class KeyBindEditorMode
    {
    }
}
