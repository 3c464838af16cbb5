/*
 * Tracks a piece's selected and hit flags, and each Update acts only on changes since the last
 * call: it recolors on selection and moves the piece off or back on hit. Setup must run first,
 * because Update uses the manager and piece it stores.
 */
using System;
using UnityEngine;

[System.Serializable()]
public class LogicChessPieceState {
	public bool hit;
	public bool selected;

	bool lastSelected;
	bool lastHit;

	LogicChessPieceManager pieceManager;
	LogicChessPiece piece;

	Color defaultColor;
	
	public LogicChessPieceState() {
	}

	public virtual void Update() {
		if (lastSelected != selected) {
			if (selected) {
				SetColor(pieceManager.GetSelectColor(piece.color));
			} else {
				SetColor(defaultColor);
			}

			lastSelected = selected;
		}

		if (lastHit != hit) {
			if (hit) {
				// This clears the selection, but the color goes back to defaultColor only on the
				// next Update.
				selected = false;
				piece.SetKnockOutPosition();
			} else {
				piece.SetPosition();
			}

			lastHit = hit;
		}
	}

	public virtual void Setup(LogicChessPieceManager _pieceManager, LogicChessPiece _piece) {
		pieceManager = _pieceManager;
		piece = _piece;

		if (piece && piece.GetComponent<Renderer>() && piece.GetComponent<Renderer>().material) {
			defaultColor = piece.GetComponent<Renderer>().material.color;	
		}
	}

	public virtual void SetColor(Color _color) {
		// A color whose alpha is zero or below is skipped, so a defaultColor that Setup never set
		// will not overwrite the material.
		if (piece && piece.GetComponent<Renderer>() && piece.GetComponent<Renderer>().material && !(_color.a <= 0)) {
			piece.GetComponent<Renderer>().material.color = _color;
		}
	}
}
