// Stands in for UnityEngine.UIElements: two game files import the namespace but use none of it; one type keeps it in existence.
namespace UnityEngine.UIElements
{
    public class VisualElement { }
}
