// Stand-in for the EZ GUI plug-in: panels, the panel manager and transitions, shown and hidden by activating GameObjects with no animation.
using System.Collections.Generic;
using UnityEngine;

public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition trans);

public class EZAnimation
{
	public enum ANIM_TYPE
	{
		Translate,
		Scale
	}

	public enum ANIM_MODE
	{
		To,
		FromTo
	}

	public enum EASING_TYPE
	{
		Linear,
		SinusOut
	}
}

public class AnimParams
{
	public EZAnimation.ANIM_TYPE type;
	public EZAnimation.ANIM_MODE mode;
	public float duration;
	public EZAnimation.EASING_TYPE easing;
	public Vector3 vec;
	public Vector3 vec2;
}

public class EZTransition
{
	public string name;
	public GameObject MainSubject;
	public AnimParams[] animParams = new AnimParams[0];

	public EZTransition(string name)
	{
		this.name = name;
	}

	public AnimParams AddElement(EZAnimation.ANIM_TYPE type)
	{
		AnimParams element = new AnimParams();
		element.type = type;
		System.Array.Resize(ref animParams, animParams.Length + 1);
		animParams[animParams.Length - 1] = element;
		return element;
	}

	// Ends at once: each element puts the subject at its end value.
	public void Start()
	{
		if (MainSubject == null)
		{
			return;
		}
		foreach (AnimParams element in animParams)
		{
			Vector3 end = element.mode == EZAnimation.ANIM_MODE.FromTo ? element.vec2 : element.vec;
			if (element.type == EZAnimation.ANIM_TYPE.Translate)
			{
				MainSubject.transform.localPosition = end;
			}
			else
			{
				MainSubject.transform.localScale = end;
			}
		}
	}
}

public class EZTransitionList
{
	public EZTransition[] list = new EZTransition[0];
}

public class UIPanelBase : MonoBehaviour
{
	public int index;
	public EZTransitionList transitions = new EZTransitionList();

	TransitionCompleteDelegate tempDelegates;

	public bool IsTransitioning
	{
		// Always false, since every transition here ends inside the call that starts it; in EZ GUI
		// it is true while a panel's transition animation runs.
		get { return false; }
	}

	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		tempDelegates += del;
	}

	// A panel brought in by itself still becomes its manager's current panel.
	public virtual void BringIn()
	{
		UIPanelManager manager = transform.parent != null ? transform.parent.GetComponent<UIPanelManager>() : null;
		if (manager != null && manager.CurrentPanel != this)
		{
			manager.BringIn(this);
			return;
		}
		gameObject.SetActive(true);
		EndTransition("Bring In");
	}

	public virtual void Dismiss()
	{
		gameObject.SetActive(false);
		EndTransition("Dismiss");
	}

	protected void EndTransition(string name)
	{
		TransitionCompleteDelegate del = tempDelegates;
		tempDelegates = null;
		if (del != null)
		{
			del(this, new EZTransition(name));
		}
	}
}

public class UIPanel : UIPanelBase
{
}

public class UIInteractivePanel : UIPanelBase
{
	public enum STATE
	{
		NORMAL,
		HIDDEN,
		NONE
	}

	public STATE PanelState { get; private set; }

	// Name of the last transition started (a state's name for a transition to a state).
	public string LastTransition { get; private set; }

	public void StartTransition(string name)
	{
		LastTransition = name;
		EndTransition(name);
	}

	public void StartTransition(STATE state, STATE prevState)
	{
		StartTransition(state.ToString());
	}

	public void SetPanelState(STATE state)
	{
		PanelState = state;
	}
}

public class UIPanelManager : MonoBehaviour
{
	public UIPanelBase CurrentPanel { get; private set; }

	void Start()
	{
		foreach (UIPanelBase panel in GetPanels())
		{
			if (panel != CurrentPanel)
			{
				panel.gameObject.SetActive(false);
			}
		}
	}

	// The panels on the direct children, ordered by index.
	public UIPanelBase[] GetPanels()
	{
		List<UIPanelBase> panels = new List<UIPanelBase>();
		for (int i = 0; i < transform.childCount; i++)
		{
			UIPanelBase panel = transform.GetChild(i).GetComponent<UIPanelBase>();
			if (panel != null)
			{
				panels.Add(panel);
			}
		}
		panels.Sort((a, b) => a.index.CompareTo(b.index));
		return panels.ToArray();
	}

	public void BringIn(UIPanelBase panel)
	{
		if (CurrentPanel != null && CurrentPanel != panel)
		{
			CurrentPanel.Dismiss();
		}
		CurrentPanel = panel;
		panel.BringIn();
	}

	public void BringIn(string panelName)
	{
		foreach (UIPanelBase panel in GetPanels())
		{
			if (panel.name == panelName)
			{
				BringIn(panel);
				return;
			}
		}
	}

	/// <summary>
	/// Does what BringIn does, picking the panel by index, as nothing animates here; in EZ GUI the
	/// immediate form skips the transition's animation.
	/// </summary>
	public void BringInImmediate(int panelIndex)
	{
		foreach (UIPanelBase panel in GetPanels())
		{
			if (panel.index == panelIndex)
			{
				BringIn(panel);
				return;
			}
		}
	}

	public void Dismiss()
	{
		if (CurrentPanel != null)
		{
			UIPanelBase panel = CurrentPanel;
			CurrentPanel = null;
			panel.Dismiss();
		}
	}

	public void MoveForward()
	{
		Move(1);
	}

	public void MoveBack()
	{
		Move(-1);
	}

	void Move(int step)
	{
		UIPanelBase[] panels = GetPanels();
		int next = System.Array.IndexOf(panels, CurrentPanel) + step;
		if (CurrentPanel != null && next >= 0 && next < panels.Length)
		{
			BringIn(panels[next]);
		}
	}
}
