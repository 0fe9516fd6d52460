// Stand-in for the NGUI widgets that the menus use (UILabel, UICheckbox, UITable, UIDraggablePanel):
// each a MonoBehaviour that holds its state, with the called members only. NGUI can't be had here.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

// A click checks the box; in a radio group (the boxes under radioButtonRoot) it unchecks the others.
public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
	public Transform radioButtonRoot;

	void OnClick()
	{
		isChecked = radioButtonRoot != null || !isChecked;
		if( radioButtonRoot == null ) return;
		foreach( Transform child in radioButtonRoot.m_Children )
		{
			UICheckbox box = child.GetComponent<UICheckbox>();
			if( box != null && box != this ) box.isChecked = false;
		}
	}
}

// Lays its children out in a column, one unit apart, when asked.
public class UITable : MonoBehaviour
{
	public bool repositionNow;

	void Update()
	{
		if( repositionNow ) Reposition();
	}

	public void Reposition()
	{
		repositionNow = false;
		int i = 0;
		foreach( Transform child in transform.m_Children ) child.position = transform.position + Vector3.down * i++;
	}
}

// Scrolled content; ResetPosition puts it back where it started.
public class UIDraggablePanel : MonoBehaviour
{
	Vector3 m_v3Start;

	void Awake()
	{
		m_v3Start = transform.position;
	}

	public void ResetPosition()
	{
		transform.position = m_v3Start;
	}
}
