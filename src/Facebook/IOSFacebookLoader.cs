/*
 * Supplies the base Facebook loader with an IOSFacebook component created through
 * FBComponentFactory.
 */
using UnityEngine;

namespace Facebook
{
	public class IOSFacebookLoader : CompiledFacebookLoader
	{
		public IOSFacebookLoader ()
		{

		}

		override protected IFacebook fb
		{
			get{
				return FBComponentFactory.GetComponent<IOSFacebook>();
			}
		}
	}
}
