// Stand-in for Unity's UnityEngine.Behaviour: the engine can't be had here.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value != enabledValue)
				{
					enabledValue = value;
					Host.EnabledChanged(this);
				}
			}
		}
	}
}
