// A plain stand-in for the game engine, not the engine: the attributes src/ puts on its
// classes and fields. The engine's editor reads them; here they carry nothing.
using System;


namespace UnityEngine
{
    public class HelpURLAttribute : Attribute
    {
        public HelpURLAttribute(string url)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class SelectionBase : Attribute
    {
    }
}
