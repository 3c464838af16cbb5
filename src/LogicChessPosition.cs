/*
 * Represents one board square as a scene object: the piece on it, links to its eight neighbouring
 * squares, an en passant flag and a highlight colour that fades toward a target. In play mode
 * Update eases the renderer colour toward desiredColor, and Flash overrides it briefly. In edit
 * mode Update looks up the LogicChessPositionManager, whose sizes, colours and flash speed the
 * drawing and fading code read. Selecting the square in the editor draws its outline, its
 * neighbour links, and the step, hit, danger and castling squares of its piece as gizmos.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class LogicChessPosition : MonoBehaviour
{
	public LogicChessPiece piece;

	public LogicChessPosition forward;

	public LogicChessPosition back;

	public LogicChessPosition left;

	public LogicChessPosition right;

	public LogicChessPosition forwardLeft;

	public LogicChessPosition forwardRight;

	public LogicChessPosition backLeft;

	public LogicChessPosition backRight;

	[HideInInspector]
	public LogicChessPositionManager positionManager;

	/// <summary>
	/// Changed only through SetEnPassant.
	/// </summary>
	private bool enPassant;

	/// <summary>
	/// Target colour the renderer eases toward each frame in play mode; Flash also stores here the
	/// colour to return to.
	/// </summary>
	private Color desiredColor;

	/// <summary>
	/// True from a Flash until the fade reaches desiredColor. While it is true, further flashes
	/// keep the stored target.
	/// </summary>
	private bool flashing;

	public virtual bool GetEnPassant()
	{
		return enPassant;
	}

	public virtual void SetEnPassant(bool newValue)
	{
		enPassant = newValue;
	}

	public virtual void Awake()
	{
		// The shared material is replaced by a copy, so colour changes on this square do not alter
		// other squares using the same material. Alpha starts at zero, so squares stay invisible
		// until coloured.
		if (Application.isPlaying)
		{
			if ((bool)GetComponent<Renderer>() && (bool)GetComponent<Renderer>().sharedMaterial)
			{
				GetComponent<Renderer>().sharedMaterial = new Material(GetComponent<Renderer>().sharedMaterial);
			}
			Color color = GetComponent<Renderer>().material.color;
			color.a = 0f;
			GetComponent<Renderer>().material.color = color;
			// The target alpha is also zero, so UpdateColor does not fade the square in.
			desiredColor.a = 0f;
		}
	}

	public virtual void Update()
	{
		if (Application.isPlaying)
		{
			UpdateColor();
		}
		else if (!positionManager)
		{
			positionManager = (LogicChessPositionManager)FindObjectOfType(typeof(LogicChessPositionManager));
		}
	}

	public virtual bool IsHomePosition()
	{
		// True only when the square is occupied and the piece's homePosition equals this square's
		// world position. Unity's Vector3 equality is approximate.
		bool isHome = piece != null;
		if (isHome)
		{
			isHome = piece.homePosition == base.transform.position;
		}
		return isHome;
	}

	public virtual Transform[] GetHitPositions()
	{
		// An empty square yields an empty array rather than null, so DrawPositions can loop
		// without a check.
		Transform[] result = new Transform[0];
		if ((bool)piece)
		{
			result = piece.GetHitPositionTransforms();
		}
		return result;
	}

	public virtual Transform[] GetDangerPositions()
	{
		Transform[] result = new Transform[0];
		if ((bool)piece)
		{
			result = piece.GetDangerPositionTransforms();
		}
		return result;
	}

	public virtual Transform[] GetCastlingPositions()
	{
		Transform[] result = new Transform[0];
		if ((bool)piece)
		{
			result = piece.GetCastlingPositionTransforms();
		}
		return result;
	}

	public virtual Transform[] GetStepPositions()
	{
		Transform[] result = new Transform[0];
		if ((bool)piece)
		{
			result = piece.GetStepPositionTransforms();
		}
		return result;
	}

	public virtual void OnDrawGizmos()
	{
	}

	public virtual void OnDrawGizmosSelected()
	{
		if ((bool)piece)
		{
			piece.DrawPosition();
		}
		if ((bool)positionManager)
		{
			DrawPosition();
			DrawStepPositions();
			DrawHitPositions();
			DrawDangerPositions();
			DrawCastlingPositions();
		}
	}

	public virtual void DrawStepPositions()
	{
		DrawPositions(GetStepPositions(), positionManager.positionStepColor, positionManager.positionSize * 1f);
	}

	public virtual void DrawHitPositions()
	{
		DrawPositions(GetHitPositions(), positionManager.positionHitColor, positionManager.positionSize * 1f);
	}

	public virtual void DrawDangerPositions()
	{
		DrawPositions(GetDangerPositions(), positionManager.positionDangerColor, positionManager.positionSize * 1.1f);
	}

	public virtual void DrawCastlingPositions()
	{
		DrawPositions(GetCastlingPositions(), positionManager.positionCastlingColor, positionManager.positionSize * 1.2f);
	}

	public virtual void DrawPositions(Transform[] positionTransforms, Color color, float size)
	{
		foreach (Transform positionTransform in positionTransforms)
		{
			DrawPosition(positionTransform, color, size);
		}
	}

	public virtual void DrawPosition()
	{
		DrawPosition(base.transform, positionManager.positionBaseColor, positionManager.positionSize);
	}

	/// <summary>
	/// Draws a square outline on the XZ plane, centred on positionTransform, with a half-width of
	/// this square's localScale.x times size. Example: localScale.x 0.5 with the danger size factor
	/// 1.1 gives a half-width of 0.55. The 1.1 and 1.2 factors keep danger and castling outlines
	/// from overlapping the step and hit outlines.
	/// </summary>
	public virtual void DrawPosition(Transform positionTransform, Color color, float size)
	{
		Gizmos.color = color;
		float halfWidth = base.transform.localScale.x * size;
		Vector3[] corners = new Vector3[4]
		{
			positionTransform.position - Vector3.right * halfWidth - Vector3.forward * halfWidth,
			positionTransform.position + Vector3.right * halfWidth - Vector3.forward * halfWidth,
			positionTransform.position + Vector3.right * halfWidth + Vector3.forward * halfWidth,
			positionTransform.position - Vector3.right * halfWidth + Vector3.forward * halfWidth
		};
		Gizmos.DrawLine(corners[0], corners[1]);
		Gizmos.DrawLine(corners[1], corners[2]);
		Gizmos.DrawLine(corners[2], corners[3]);
		Gizmos.DrawLine(corners[3], corners[0]);
		// Neighbour links are drawn only when outlining this square itself, not for the
		// highlighted squares of its piece.
		if (!(positionTransform == base.transform))
		{
			return;
		}
		float halfAlpha = Gizmos.color.a * 0.5f;
		Color halfAlphaColor = Gizmos.color;
		halfAlphaColor.a = halfAlpha;
		Gizmos.color = halfAlphaColor;
		Vector3 link = default(Vector3);
		float markerRadius = default(float);
		// The forward link gets a sphere just past the neighbour with a radius of a tenth of the
		// link length, and the right link a smaller one at 5%, so the board's orientation can be
		// seen.
		if ((bool)forward)
		{
			Gizmos.DrawLine(positionTransform.position, forward.transform.position);
			link = forward.transform.position - positionTransform.position;
			markerRadius = link.magnitude * 0.1f;
			Gizmos.DrawWireSphere(forward.transform.position + link * 0.1f, markerRadius);
		}
		if ((bool)back)
		{
			Gizmos.DrawLine(positionTransform.position, back.transform.position);
		}
		if ((bool)left)
		{
			Gizmos.DrawLine(positionTransform.position, left.transform.position);
		}
		if ((bool)right)
		{
			Gizmos.DrawLine(positionTransform.position, right.transform.position);
			link = right.transform.position - positionTransform.position;
			markerRadius = link.magnitude * 0.05f;
			Gizmos.DrawWireSphere(right.transform.position + link * 0.05f, markerRadius);
		}
		if ((bool)forwardLeft)
		{
			Gizmos.DrawLine(positionTransform.position, forwardLeft.transform.position);
		}
		if ((bool)forwardRight)
		{
			Gizmos.DrawLine(positionTransform.position, forwardRight.transform.position);
		}
		if ((bool)backLeft)
		{
			Gizmos.DrawLine(positionTransform.position, backLeft.transform.position);
		}
		if ((bool)backRight)
		{
			Gizmos.DrawLine(positionTransform.position, backRight.transform.position);
		}
	}

	/// <summary>
	/// Sets the colour at once and lets UpdateColor fade it back. Only the first flash in a run
	/// saves the current colour as the target, so back-to-back flashes return to the colour before
	/// flashing, not to an earlier flash colour.
	/// </summary>
	public virtual void Flash(Color color)
	{
		if (Application.isPlaying)
		{
			if (!flashing)
			{
				desiredColor = GetComponent<Renderer>().material.color;
			}
			GetComponent<Renderer>().material.color = color;
			flashing = true;
		}
	}

	/// <summary>
	/// Changes only the target; the visible colour follows it over the next frames.
	/// </summary>
	public virtual void SetColor(Color color)
	{
		desiredColor = color;
	}

	public virtual void UpdateColor()
	{
		if (Application.isPlaying)
		{
			// Lerp with t = deltaTime * flashSpeed closes a fixed share of the remaining gap each
			// frame. At 50 fps with flashSpeed 5, t is 0.1. A t above 1 is clamped, giving an
			// instant jump.
			GetComponent<Renderer>().material.color = Color.Lerp(GetComponent<Renderer>().material.color, desiredColor, Time.deltaTime * positionManager.flashSpeed);
			// Unity's colour equality is approximate, so flashing ends once the fade comes close
			// enough to the target.
			if (flashing && GetComponent<Renderer>().material.color == desiredColor)
			{
				flashing = false;
			}
		}
	}

	public virtual void Reset()
	{
		if ((bool)GetComponent<Collider>())
		{
			GetComponent<Collider>().enabled = true;
		}
		// Both the current and the target colour become clear, so the square is hidden at once
		// with no fade.
		GetComponent<Renderer>().material.color = Color.clear;
		desiredColor = Color.clear;
	}

	public virtual void Main()
	{
	}
}
