// Stand-in for the Facebook SDK's platform plumbing: the IFacebook implementation behind FB, the component factory
// that keeps it on one persistent object, and the loader base class the code's iOS loader derives from.
using UnityEngine;

namespace Facebook
{
	public interface IFacebook { }

	public class IOSFacebook : MonoBehaviour, IFacebook { }

	public class FBComponentFactory
	{
		public enum IfNotExist { AddComponent, ReturnNull }

		const string objectName = "FacebookComponents";

		public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddComponent) where T : MonoBehaviour
		{
			var go = GameObject.Find(objectName);
			if (go == null)
			{
				if (ifNotExist == IfNotExist.ReturnNull) return null;
				go = new GameObject(objectName);
				Object.DontDestroyOnLoad(go);
			}
			var component = go.GetComponent<T>();
			if (component == null && ifNotExist == IfNotExist.AddComponent) component = go.AddComponent<T>();
			return component;
		}
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}
}
