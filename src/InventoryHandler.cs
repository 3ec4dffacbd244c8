using UnityEngine;

/// <summary>
/// The player's gun objects, one per EGuns value in enum order; only the equipped one is on.
/// </summary>
public class InventoryHandler : MonoBehaviour
{
	[SerializeField]
	private GameObject[] guns;

	void Awake()
	{
		if( guns.Length <= 0 )
		{
			Debug.Log( "Guns is NULL" );
		}
	}

	public void EquipGun( EGuns _gunId )
	{
		for( int i = 0; i < guns.Length; i++ )
		{
			guns[i].SetActive( i == (int)_gunId );
		}
	}
}
