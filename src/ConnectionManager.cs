/*
 * Gives one shared ConnectionManager: the first read of instance takes one already in the scene
 * or, if there is none, makes a new one on an object kept across scene loads; later reads return
 * the cached one.
 */
using UnityEngine;

/// <summary>
/// Singleton giving the protocol version sent with every server request.
/// </summary>
public class ConnectionManager : MonoBehaviour
{
	private static ConnectionManager _connectionManagerInstance;
	public int version = 1;

	public static ConnectionManager instance
	{
		get
		{
			if (_connectionManagerInstance == null)
			{
				_connectionManagerInstance = FindObjectOfType(typeof(ConnectionManager)) as ConnectionManager;
				if (_connectionManagerInstance == null)
				{
					GameObject container = new GameObject("_ConnectionManager");
					DontDestroyOnLoad(container);
					_connectionManagerInstance = container.AddComponent<ConnectionManager>();
				}
			}
			return _connectionManagerInstance;
		}
	}
}
