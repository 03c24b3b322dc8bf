/*
 * Base behaviours of the game's scripts and the two singleton forms that the code reaches them by:
 * DH_Singleton<T> holds one plain manager object, made on first use; UI_Singleton<T> finds the
 * one screen component of its type in the loaded scene.
 */
using UnityEngine;

public class RHMonoBehaviour : MonoBehaviour
{
	Transform m_cacheTransform;
	GameObject m_cacheGameObject;

	public Transform cacheTransform
	{
		get { if (m_cacheTransform == null) m_cacheTransform = transform; return m_cacheTransform; }
	}

	public GameObject cacheGameObject
	{
		get { if (m_cacheGameObject == null) m_cacheGameObject = gameObject; return m_cacheGameObject; }
	}
}

public class DH_Singleton<T> where T : class, new()
{
	static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new T();
			return s_instance;
		}
	}
}

public class UI_Singleton<T> : RHMonoBehaviour where T : MonoBehaviour
{
	static T s_instance;

	/// <summary>
	/// Null while no object of this type is in the scene; a scene load drops the old one.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = Object.FindObjectOfType<T>();
			return s_instance;
		}
	}

	public virtual void Refresh()
	{
	}
}
