using UnityEngine;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class TurretAnimation : MonoBehaviour
{	
	void Start()
	{
		
	}
}// End Class
