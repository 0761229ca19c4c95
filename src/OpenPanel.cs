/*
 * Activates the assigned panel object whenever ShowPanel is called.
 */
using UnityEngine;

public class OpenPanel : MonoBehaviour
{
	public GameObject panel;

	public void ShowPanel() 
	{	
		panel.SetActive(true);
	}
}
