using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// A group of cards: a sum (MthCardGroupAdd) or a product (MthCardGroupMult).
// Each element keeps its sign, and in a product whether it divides.
//****************************************************************************
public abstract class MthCardGroupBase : MthCardBase
{
	public class EqtGroupElt
	{
		public MthCardBase m_Value;
		public bool m_IsPositiv;
		public bool m_IsDivisor;
		/// <summary>
		/// Where its sign shows, before it; no width when none shows.
		/// </summary>
		public Rect m_RSign;
	}

	public List<EqtGroupElt> m_LEqtGroupElt = new List<EqtGroupElt>();

	public void Add(MthCardBase _Card, bool _IsPositiv, bool _IsDivisor)
	{
		EqtGroupElt aElt = new EqtGroupElt();
		aElt.m_Value = _Card;
		aElt.m_IsPositiv = _IsPositiv;
		aElt.m_IsDivisor = _IsDivisor;
		_Card.m_Parent = this;
		m_LEqtGroupElt.Add(aElt);
	}

	/// <summary>
	/// The text between two elements: + or - in a sum, * or / in a product.
	/// </summary>
	protected abstract string Operator(EqtGroupElt _Elt);

	public override MthCardBase Clone()
	{
		MthCardGroupBase aClone = (MthCardGroupBase)MemberwiseClone();
		aClone.m_Parent = null;
		aClone.m_LEqtGroupElt = new List<EqtGroupElt>();
		foreach (EqtGroupElt aElt in m_LEqtGroupElt)
		{
			aClone.Add(aElt.m_Value.Clone(), aElt.m_IsPositiv, aElt.m_IsDivisor);
		}
		return aClone;
	}

	/// <summary>
	/// The operator shown before element _Idx: none before a first one that adds or multiplies.
	/// </summary>
	string ShownOperator(int _Idx)
	{
		string aOp = Operator(m_LEqtGroupElt[_Idx]);
		return _Idx == 0 && (aOp == "+" || aOp == "*") ? "" : aOp;
	}

	public override string Print()
	{
		string aText = string.Empty;
		for (int i = 0; i < m_LEqtGroupElt.Count; i++)
		{
			aText += ShownOperator(i) + m_LEqtGroupElt[i].m_Value.Print();
		}
		// A sum prints between brackets, which the side B win window strips from the best solution.
		return this is MthCardGroupAdd ? "(" + aText + ")" : aText;
	}

	public override int CountElt()
	{
		int aNb = 0;
		foreach (EqtGroupElt aElt in m_LEqtGroupElt)
		{
			aNb += aElt.m_Value.CountElt();
		}
		return aNb;
	}

	public override void CountCard(List<MthCardBase> _LResult, MthCardEltStr _Ref, bool _Recursive)
	{
		foreach (EqtGroupElt aElt in m_LEqtGroupElt)
		{
			if (aElt.m_Value is MthCardEltStr || _Recursive)
			{
				aElt.m_Value.CountCard(_LResult, _Ref, _Recursive);
			}
		}
	}

	public override Vector2 Layout(Vector2 _Pos, Vector2 _Zoom)
	{
		m_WG2 = new Rect(_Pos.x, _Pos.y, 0, 0);
		Vector2 aSize = Vector2.zero;
		for (int i = 0; i < m_LEqtGroupElt.Count; i++)
		{
			EqtGroupElt aElt = m_LEqtGroupElt[i];
			aElt.m_RSign = new Rect(_Pos.x + aSize.x, _Pos.y, ShownOperator(i) == "" ? 0 : PrefMgr.m_CardSize * _Zoom.x / 2, PrefMgr.m_CardSize * _Zoom.y);
			aSize.x += aElt.m_RSign.width;
			Vector2 aCard = aElt.m_Value.Layout(new Vector2(_Pos.x + aSize.x, _Pos.y), _Zoom);
			aSize.x += aCard.x;
			aSize.y = Mathf.Max(aSize.y, aCard.y);
		}
		return Place(_Pos, aSize);
	}

	/// <summary>
	/// Each element with the sign before it.
	/// </summary>
	public override void Draw()
	{
		for (int i = 0; i < m_LEqtGroupElt.Count; i++)
		{
			if (m_LEqtGroupElt[i].m_RSign.width > 0)
			{
				GUI.Label(GUIUtil.AdaptToScreenR(m_LEqtGroupElt[i].m_RSign, false), ShownOperator(i));
			}
			m_LEqtGroupElt[i].m_Value.Draw();
		}
	}
}

public class MthCardGroupAdd : MthCardGroupBase
{
	public void Add(MthCardBase _Card)
	{
		Add(_Card, true, false);
	}

	protected override string Operator(EqtGroupElt _Elt)
	{
		return _Elt.m_IsPositiv ? "+" : "-";
	}
}

public class MthCardGroupMult : MthCardGroupBase
{
	protected override string Operator(EqtGroupElt _Elt)
	{
		return (_Elt.m_IsDivisor ? "/" : "*") + (_Elt.m_IsPositiv ? "" : "-");
	}
}
