using UnityEngine;

namespace SpaceGraphicsToolkit
{
	/// <summary>This component allows you to store a list of FloatingSpawnable prefabs, which other components can access.</summary>
	[ExecuteInEditMode]
	[HelpURL("https://bitbucket.org/Darkcoder/space-graphics-toolkit/wiki/SgtSpawnList")]
	[AddComponentMenu("Space Graphics Toolkit/SGT Spawn List")]
	public class SgtSpawnList : SgtLinkedBehaviour<SgtSpawnList>
	{
		/// <summary>This allows you to specify the category of objects in Prefabs.</summary>
		public string Category;

		/// <summary>This allows you to store a list of objects you can choose from.</summary>
		public System.Collections.Generic.List<SgtFloatingSpawnable> Prefabs;
		
		/// <summary>This method allows you to easily create a GameObject with this component attached.
		/// layer = The layer the GameObject will be placed in.
		/// parent = The parent of the GameObject (Transform can be null).</summary>
		public static SgtSpawnList Create(int layer = 0, Transform parent = null)
		{
			// Uses a neutral local pose: zero position, identity rotation and unit scale.
			return Create(layer, parent, Vector3.zero, Quaternion.identity, Vector3.one);
		}

		/// <summary>This method allows you to easily create a GameObject with this component attached.
		/// layer = The layer the GameObject will be placed in.
		/// parent = The parent of the GameObject (Transform can be null).
		/// localPosition = The local position of the GameObject.
		/// localRotation = The local rotation of the GameObject.
		/// localScale = The local scale of the GameObject.</summary>
		public static SgtSpawnList Create(int layer, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
		{
			// The GameObject is always named "Spawn List", and the caller gets back the added
			// component, not the GameObject.
			return SgtHelper.CreateGameObject("Spawn List", layer, parent, localPosition, localRotation, localScale, true).AddComponent<SgtSpawnList>();
		}
	}
}
