// Stand-in for Unity's inspector and component attributes: markers only (SerializeField and HideInInspector matter to Instantiate).
namespace UnityEngine
{
	public sealed class HideInInspector : System.Attribute
	{
	}

	public sealed class SerializeField : System.Attribute
	{
	}

	public sealed class TooltipAttribute : System.Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public sealed class ExecuteInEditMode : System.Attribute
	{
	}

	public sealed class RequireComponent : System.Attribute
	{
		public RequireComponent(System.Type requiredComponent) { }
	}

	public sealed class DisallowMultipleComponent : System.Attribute
	{
	}
}
