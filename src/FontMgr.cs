/*
 * Picks a GUISkin for a requested text size from a five-slot array, scaling the size by how the
 * screen's larger side compares to GUIUtil.IpadScreen.x. It then sizes or draws labels with that
 * skin. Non-Latin languages always read from m_SkinKorean instead of the array passed in. Every
 * static method goes through m_Inst, which Awake sets, so a live component must exist first. On
 * smaller screens, selection nulls the top slots of all three arrays on that instance, and the
 * change holds for every later call.
 */
using UnityEngine;
using System;

public class FontMgr : MonoBehaviour
{
	public enum Type
	{
		Title,
		Tuto,
	};

	// Gestion des polices
	public GUISkin m_SkinCBOGreen;
	public GUISkin m_SkinCBOBlue;
	
	public GUISkin[] m_SkinTuto = new GUISkin[5];
	public GUISkin[] m_SkinTitle = new GUISkin[5];
	public GUISkin[] m_SkinKorean = new GUISkin[5];

	public static FontMgr m_Inst = null;
	
	// Use this for initialization
	void Awake ()
	{
		m_Inst = this;
	}


	/// <summary>
	/// Delegates to GetFontInternal, which returns a non-null skin or throws.
	/// </summary>
	public static GUISkin GetFont(GUISkin[] _ASkin, int size)
	{
		GUISkin linst = GetFontInternal(_ASkin, size);
		if (linst == null)
		{
			throw new InvalidOperationException("FontMgr : Askin contains null instance " + size);
		}
		
		return linst;
	}

	private static float GetWidthRatio(){
		
		int largest = Mathf.Max(Screen.width, Screen.height);
		float ratio = (float) largest / GUIUtil.IpadScreen.x;
		
		return ratio;
	}
	
	private static GUISkin GetFontInternal(GUISkin[] _ASkin, int size)
	{
		GUISkin[] lASkin = _ASkin;
		if (!TextMgr.IsLatinLanguage(PrefMgr.GetCurrentLanguage()))
		{
			lASkin = m_Inst.m_SkinKorean;
		}
		
		// This value survives only when the ratio is 0.4 or less: size 2 gives index 0.
		int lFontIndex = Mathf.Max(0, size - 3);
		
		float lRatio = GetWidthRatio();
		
		// Above 1.7 the index is one larger, capped at slot 4, so size 2 gives 3.
		if (lRatio > 1.7f)
		{
			// Join one because size index start at 0 !
			lFontIndex = Mathf.Min(4, size + 1);
		}
		else{
			
			// Remove plus size.
			m_Inst.m_SkinTuto[4] = null;
			m_Inst.m_SkinTitle[4] = null;
			m_Inst.m_SkinKorean[4] = null;
			
			// Above 0.85 the index equals size, so a size past the array end is not caught here.
			if (lRatio > 0.85f)
			{
				// Don't change
				lFontIndex = size;
			}
			else if (lRatio > 0.7f)
			{
				// Remove plus size.
				m_Inst.m_SkinTuto[3] = null;
				m_Inst.m_SkinTitle[3] = null;
				m_Inst.m_SkinKorean[3] = null;
				
				// Ratio 0.8 with size 2 gives index 1, and slots 3 and 4 are now empty in all
				// three arrays.
				lFontIndex = Mathf.Max(0, size - 1);
			}
			else if (lRatio > 0.4f)
			{
				lFontIndex = Mathf.Max(0, size - 2);
			}
		}
		
		// Steps down past empty slots and reports each miss, so index 4 after slot 4 was nulled
		// becomes 3. If no slot at or below the index is filled, this throws.
		while (lASkin[lFontIndex] == null) {
			var msg = "size=" + size 
				+ ", SkinIndex=" + lFontIndex 
				+ ", rapport=" + lRatio
				+ ", Language=" + PrefMgr.GetCurrentLanguage();
			BugFix.ReportOnce("FontMgr.GetFont_FontSizeNotFound", msg);			
			
			lFontIndex--;
			if (lFontIndex < 0) {
				throw new InvalidOperationException("SkinIndex < 0: " + msg);
			}
		}

		return lASkin[lFontIndex];
	}
		
	public static GUISkin GetFontTuto(int size)
	{
		// Clamps size to 0..Length-1 before selection; GetFont(Type, size) passes size unclamped.
		return GetFont(m_Inst.m_SkinTuto, Mathf.Min(m_Inst.m_SkinTuto.Length - 1, Mathf.Max(size, 0)));
	}

	public static GUISkin GetFontTitle(int size)
	{
		return GetFont(m_Inst.m_SkinTitle, Mathf.Min(m_Inst.m_SkinTitle.Length - 1, Mathf.Max(size, 0)));
	}

	public static GUISkin GetFont(Type _Type, int size)
	{
		switch(_Type)
		{
			case Type.Tuto:
				return GetFont(m_Inst.m_SkinTuto, size);			
			default:
				return GetFont(m_Inst.m_SkinTitle, size);
		}
	}
	
	// Returns the font size at which an item (string) can be fitted inside a rectangle (RToFitIn)
	public static int GetFontAdaptedForRect(Rect RToFitIn, string _txt, Type _Type, int StartSize, bool _txtMustBeLocalised = true)
	{
		string lFitTxt;
		if (_txtMustBeLocalised)
			lFitTxt = TextMgr.Get(_txt);
		else
			lFitTxt = _txt;
		// Sets the global GUI.skin font, which CalcSize measures with, and leaves it at the last
		// size tried.
		GUI.skin.font = GetFont(_Type, StartSize).font;
		Vector2 lSize = GUI.skin.label.CalcSize(new GUIContent(lFitTxt));
		
  		// The body re-enters with size minus one and returns that result, so it runs at most once
  		// per call. Start 3, fitting only at 1, runs 3, 2, 1 and returns 1. Both dimensions must
  		// be strictly smaller than the rect, and 0 is returned even when it does not fit.
  		while (StartSize > 0 && (lSize.x >= RToFitIn.width || lSize.y >= RToFitIn.height))
		{
			StartSize--; 
			
			return GetFontAdaptedForRect(RToFitIn, _txt, _Type, StartSize, _txtMustBeLocalised);
		}
		
		return StartSize;
	}

	public static void GUILabelCenteredInRect(Rect RToCenterIn, string _txt, Type _Type, int size, bool _txtMustBeLocalised = true)
	{
		string lFitTxt;
		if (_txtMustBeLocalised)
			lFitTxt = TextMgr.Get(_txt);
		else
			lFitTxt = _txt;
		GUI.skin.font = GetFont(_Type, size).font;
		Vector2 lSize = GUI.skin.label.CalcSize(new GUIContent(lFitTxt));
		
  		// Uses the same shrink steps, but the smaller call draws and this one returns, so only one
  		// label is drawn.
  		while (size > 0 && (lSize.x >= RToCenterIn.width || lSize.y >= RToCenterIn.height))
		{
			size--; 
			
			GUILabelCenteredInRect(RToCenterIn, _txt, _Type,  size, _txtMustBeLocalised);
			
			return;
  		}

		// Centres the measured text box in the rectangle; text wider than RToCenterIn at size 0
		// spills past both sides.
		GUI.Label(new Rect(RToCenterIn.x + RToCenterIn.width / 2f - lSize.x / 2f, RToCenterIn.y + RToCenterIn.height * (1 / 2f) - lSize.y / 2f, lSize.x, lSize.y), lFitTxt);
	}
}
