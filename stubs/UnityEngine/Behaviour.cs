// Stand-in for UnityEngine.Behaviour: a component that can be turned on and off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledField = true;

		/// <summary>
		/// Turning it on or off on an active object sends OnEnable or OnDisable.
		/// </summary>
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				Runtime.EnabledChanged(this);
			}
		}
	}
}
