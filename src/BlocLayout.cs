/*
 * Static layout cursor that chains blocs end to end: PlaceNextBloc puts a bloc's left edge at
 * BlocX, then assigning CurrentBloc moves BlocX to that bloc's right border for the next call.
 * BlocY is shared by every placement, and ResetLayout rewinds both to zero.
 */
using UnityEngine;

public class BlocLayout
{
	// STATIC FIELDS ============================================================
	private static BlocComponent m_blocComponent;
	public static float introGateX;
	public static int blocIndex;
	public static FloorManager activeFloor;
	private static float m_yPosition;
	private static float m_xPosition;

	// Bloc support field (bloc variable to keep it compatible with bloc pooling and its spawners)
	public static BlocComponent CurrentBloc
	{
		get { return m_blocComponent; }
		set 
		{ 
			m_blocComponent = value;
			BlocX = value.RightBorder;
		}
	}

	public static float BlocY
	{
		get { return m_yPosition; }
		set { m_yPosition = value; }
	}

	public static float BlocX
	{
		get {return m_xPosition;}
		private set { m_xPosition = value; }
	}
	
	// STATIC METHODS =========================================================
	public static void PlaceNextBloc(BlocComponent iBloc) 
	{
		PlaceBloc(iBloc, BlocX);
		CurrentBloc = iBloc;
	}
	public static void PlaceBloc(BlocComponent iBloc, float iBlocPositionX) 
	{
		// BlocRoot's local x is the bloc centre, so the left edge plus half the width; e.g. x 100
		// and width 40 give 120.
		iBloc.BlocRoot.localPosition = new Vector3(iBlocPositionX + iBloc.Width * 0.5f, BlocY, 0);
		ObjectHelper.SetActive(iBloc.gameObject, true);
		iBloc.updateBlocBorders();
	}
	public static void ResetLayout()
	{
		BlocX = 0f;
		BlocY = 0f;
		blocIndex = 0;
		m_blocComponent = null;
	}

}
