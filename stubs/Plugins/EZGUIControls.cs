// Stand-in for the EZ GUI plug-in: the controls (buttons, toggles, radio buttons, texts, bars), clicked by the host through Click().
using UnityEngine;

public static class UIManager
{
	public static bool isSFXOn = true;
}

public class AutoSpriteControlBase : MonoBehaviour
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	public virtual void Click()
	{
		if (!controlIsEnabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		OnClick();
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		}
	}

	protected virtual void OnClick()
	{
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public CONTROL_STATE controlState { get; private set; }

	public void SetControlState(CONTROL_STATE state)
	{
		controlState = state;
	}
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] states = { "On", "Off" };

	public int StateNum { get; private set; }

	public string StateName
	{
		get { return states[StateNum]; }
	}

	public void SetState(int state)
	{
		if (state >= 0 && state < states.Length)
		{
			StateNum = state;
		}
	}

	protected override void OnClick()
	{
		SetState((StateNum + 1) % states.Length);
	}
}

public class UIRadioBtn : AutoSpriteControlBase
{
	public int radioGroup;

	// 0 is selected, 1 is not.
	public int StateNum { get; private set; } = 1;

	public void SetState(int state)
	{
		StateNum = state;
	}

	protected override void OnClick()
	{
		foreach (UIRadioBtn other in FindObjectsOfType(typeof(UIRadioBtn)))
		{
			if (other != this && other.radioGroup == radioGroup)
			{
				other.SetState(1);
			}
		}
		SetState(0);
	}
}

public class UIBtnChangePanel : AutoSpriteControlBase
{
	public enum CHANGE_TYPE
	{
		BringIn,
		Dismiss,
		Forward,
		Back
	}

	public UIPanelManager panelManager;
	public CHANGE_TYPE changeType;
	public string panel = "";

	protected override void OnClick()
	{
		switch (changeType)
		{
			case CHANGE_TYPE.BringIn:
				panelManager.BringIn(panel);
				break;
			case CHANGE_TYPE.Dismiss:
				panelManager.Dismiss();
				break;
			case CHANGE_TYPE.Forward:
				panelManager.MoveForward();
				break;
			case CHANGE_TYPE.Back:
				panelManager.MoveBack();
				break;
		}
	}
}

public class SpriteText : MonoBehaviour
{
	/// <summary>
	/// Only holds the string; EZ GUI's SpriteText also lays the text out as a mesh and draws it.
	/// </summary>
	public string Text { get; set; } = "";
}

public class UIProgressBar : MonoBehaviour
{
	float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp(value, 0f, 1f); }
	}
}

/// <summary>
/// An empty body: there is no value or change event here, unlike EZ GUI's UISlider, which has a
/// Value.
/// </summary>
public class UISlider : MonoBehaviour
{
}
