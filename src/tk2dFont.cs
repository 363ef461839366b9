/*
 * Two serializable records that store per-character font data and per-pair kerning amounts, with
 * no behaviour of their own.
 */
using System;
using UnityEngine;

[Serializable]
public class tk2dFontChar
{
	public Vector3 p0;
	public Vector3 p1;
	public Vector3 uv0;
	public Vector3 uv1;
	public bool flipped;
	public Vector2[] gradientUv;	// Always has 4 entries. Used for gradient resolve.
	public float advance;
	public int channel;
}

[Serializable]
public class tk2dFontKerning
{
	public int c0, c1;
	public float amount;
}
