// Stand-in for the EZ GUI asset: panels brought in and out, buttons with states, and the sprite control base.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

/// <summary>Its panels are the child objects with a UIPanel; the first is shown at the start.</summary>
public class UIPanelManager : MonoBehaviour
{
	public UIPanel CurrentPanel;

	void Awake()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			UIPanel panel = transform.GetChild(i).GetComponent<UIPanel>();
			if (CurrentPanel == null)
			{
				CurrentPanel = panel;
			}
			else if (panel != null)
			{
				panel.gameObject.SetActiveRecursively(false);
			}
		}
	}

	public void BringIn(string panelName)
	{
		UIPanel panel = transform.FindChild(panelName).GetComponent<UIPanel>();
		CurrentPanel.gameObject.SetActiveRecursively(false);
		panel.gameObject.SetActiveRecursively(true);
		CurrentPanel = panel;
		Debug.Log("panel: " + panelName);
	}
}

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public CONTROL_STATE controlState;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;

	public void SetState(int s)
	{
		controlState = (CONTROL_STATE)s;
	}
}

public class EZTransitionList
{
}

public class CSpriteFrame
{
	public Vector2 topLeft;
	public Vector2 bottomRight;

	public void Copy(CSpriteFrame frame)
	{
		topLeft = frame.topLeft;
		bottomRight = frame.bottomRight;
	}
}

public class TextureAnim
{
	public string name;
	public CSpriteFrame[] spriteFrames = new CSpriteFrame[0];

	public TextureAnim(string name)
	{
		this.name = name;
	}
}

/// <summary>A sprite control: it sets up its UVs when it starts.</summary>
public abstract class AutoSpriteControlBase : MonoBehaviour
{
	public CSpriteFrame frameInfo = new CSpriteFrame();

	public abstract EZTransitionList[] Transitions { get; set; }
	public abstract TextureAnim[] States { get; set; }

	public virtual void InitUVs()
	{
	}

	protected virtual void Start()
	{
		InitUVs();
	}
}
