// Stand-in for the engine's Matrix4x4 (real matrix maths; renders nothing).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 4x4 transformation matrix; fields are m(row)(column), the flat index runs down the columns.</summary>
	[Serializable]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00;
		public float m10;
		public float m20;
		public float m30;
		public float m01;
		public float m11;
		public float m21;
		public float m31;
		public float m02;
		public float m12;
		public float m22;
		public float m32;
		public float m03;
		public float m13;
		public float m23;
		public float m33;

		public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
		{
			m00 = column0.x; m10 = column0.y; m20 = column0.z; m30 = column0.w;
			m01 = column1.x; m11 = column1.y; m21 = column1.z; m31 = column1.w;
			m02 = column2.x; m12 = column2.y; m22 = column2.z; m32 = column2.w;
			m03 = column3.x; m13 = column3.y; m23 = column3.z; m33 = column3.w;
		}

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		/// <summary>
		/// Private here, while Unity's Matrix4x4.GetColumn is public (as are GetRow and SetColumn,
		/// which this stub lacks).
		/// </summary>
		private Vector4 GetColumn(int index)
		{
			return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 res = new Matrix4x4();
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					res[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
				}
			}
			return res;
		}

		public static Vector4 operator *(Matrix4x4 lhs, Vector4 vector)
		{
			return new Vector4(lhs.m00 * vector.x + lhs.m01 * vector.y + lhs.m02 * vector.z + lhs.m03 * vector.w, lhs.m10 * vector.x + lhs.m11 * vector.y + lhs.m12 * vector.z + lhs.m13 * vector.w, lhs.m20 * vector.x + lhs.m21 * vector.y + lhs.m22 * vector.z + lhs.m23 * vector.w, lhs.m30 * vector.x + lhs.m31 * vector.y + lhs.m32 * vector.z + lhs.m33 * vector.w);
		}

		/// <summary>Transforms a point with the full projective matrix (divides by w).</summary>
		public Vector3 MultiplyPoint(Vector3 point)
		{
			Vector4 v = this * new Vector4(point.x, point.y, point.z, 1f);
			float w = 1f / v.w;
			return new Vector3(v.x * w, v.y * w, v.z * w);
		}

		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			return new Vector3(m00 * point.x + m01 * point.y + m02 * point.z + m03, m10 * point.x + m11 * point.y + m12 * point.z + m13, m20 * point.x + m21 * point.y + m22 * point.z + m23);
		}

		public Vector3 MultiplyVector(Vector3 vector)
		{
			return new Vector3(m00 * vector.x + m01 * vector.y + m02 * vector.z, m10 * vector.x + m11 * vector.y + m12 * vector.z, m20 * vector.x + m21 * vector.y + m22 * vector.z);
		}

		public Matrix4x4 transpose
		{
			get
			{
				Matrix4x4 res = new Matrix4x4();
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++)
					{
						res[r, c] = this[c, r];
					}
				}
				return res;
			}
		}

		/// <summary>The inverse, or the zero matrix when it has none.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				float[] a = new float[16];
				for (int i = 0; i < 16; i++)
				{
					a[i] = this[i / 4, i % 4];
				}
				float[] inv = new float[16];
				inv[0] = a[5] * a[10] * a[15] - a[5] * a[11] * a[14] - a[9] * a[6] * a[15] + a[9] * a[7] * a[14] + a[13] * a[6] * a[11] - a[13] * a[7] * a[10];
				inv[4] = -a[4] * a[10] * a[15] + a[4] * a[11] * a[14] + a[8] * a[6] * a[15] - a[8] * a[7] * a[14] - a[12] * a[6] * a[11] + a[12] * a[7] * a[10];
				inv[8] = a[4] * a[9] * a[15] - a[4] * a[11] * a[13] - a[8] * a[5] * a[15] + a[8] * a[7] * a[13] + a[12] * a[5] * a[11] - a[12] * a[7] * a[9];
				inv[12] = -a[4] * a[9] * a[14] + a[4] * a[10] * a[13] + a[8] * a[5] * a[14] - a[8] * a[6] * a[13] - a[12] * a[5] * a[10] + a[12] * a[6] * a[9];
				inv[1] = -a[1] * a[10] * a[15] + a[1] * a[11] * a[14] + a[9] * a[2] * a[15] - a[9] * a[3] * a[14] - a[13] * a[2] * a[11] + a[13] * a[3] * a[10];
				inv[5] = a[0] * a[10] * a[15] - a[0] * a[11] * a[14] - a[8] * a[2] * a[15] + a[8] * a[3] * a[14] + a[12] * a[2] * a[11] - a[12] * a[3] * a[10];
				inv[9] = -a[0] * a[9] * a[15] + a[0] * a[11] * a[13] + a[8] * a[1] * a[15] - a[8] * a[3] * a[13] - a[12] * a[1] * a[11] + a[12] * a[3] * a[9];
				inv[13] = a[0] * a[9] * a[14] - a[0] * a[10] * a[13] - a[8] * a[1] * a[14] + a[8] * a[2] * a[13] + a[12] * a[1] * a[10] - a[12] * a[2] * a[9];
				inv[2] = a[1] * a[6] * a[15] - a[1] * a[7] * a[14] - a[5] * a[2] * a[15] + a[5] * a[3] * a[14] + a[13] * a[2] * a[7] - a[13] * a[3] * a[6];
				inv[6] = -a[0] * a[6] * a[15] + a[0] * a[7] * a[14] + a[4] * a[2] * a[15] - a[4] * a[3] * a[14] - a[12] * a[2] * a[7] + a[12] * a[3] * a[6];
				inv[10] = a[0] * a[5] * a[15] - a[0] * a[7] * a[13] - a[4] * a[1] * a[15] + a[4] * a[3] * a[13] + a[12] * a[1] * a[7] - a[12] * a[3] * a[5];
				inv[14] = -a[0] * a[5] * a[14] + a[0] * a[6] * a[13] + a[4] * a[1] * a[14] - a[4] * a[2] * a[13] - a[12] * a[1] * a[6] + a[12] * a[2] * a[5];
				inv[3] = -a[1] * a[6] * a[11] + a[1] * a[7] * a[10] + a[5] * a[2] * a[11] - a[5] * a[3] * a[10] - a[9] * a[2] * a[7] + a[9] * a[3] * a[6];
				inv[7] = a[0] * a[6] * a[11] - a[0] * a[7] * a[10] - a[4] * a[2] * a[11] + a[4] * a[3] * a[10] + a[8] * a[2] * a[7] - a[8] * a[3] * a[6];
				inv[11] = -a[0] * a[5] * a[11] + a[0] * a[7] * a[9] + a[4] * a[1] * a[11] - a[4] * a[3] * a[9] - a[8] * a[1] * a[7] + a[8] * a[3] * a[5];
				inv[15] = a[0] * a[5] * a[10] - a[0] * a[6] * a[9] - a[4] * a[1] * a[10] + a[4] * a[2] * a[9] + a[8] * a[1] * a[6] - a[8] * a[2] * a[5];
				float det = a[0] * inv[0] + a[1] * inv[4] + a[2] * inv[8] + a[3] * inv[12];
				Matrix4x4 res = new Matrix4x4();
				if (det == 0f)
				{
					return res;
				}
				det = 1f / det;
				for (int i = 0; i < 16; i++)
				{
					res[i / 4, i % 4] = inv[i] * det;
				}
				return res;
			}
		}

		public static Matrix4x4 Scale(Vector3 vector)
		{
			Matrix4x4 m = identity;
			m.m00 = vector.x;
			m.m11 = vector.y;
			m.m22 = vector.z;
			return m;
		}

		/// <summary>Translation, then rotation, then scale, as one matrix (scale applied first to a point).</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 cx = q * new Vector3(s.x, 0f, 0f);
			Vector3 cy = q * new Vector3(0f, s.y, 0f);
			Vector3 cz = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4(new Vector4(cx.x, cx.y, cx.z, 0f), new Vector4(cy.x, cy.y, cy.z, 0f), new Vector4(cz.x, cz.y, cz.z, 0f), new Vector4(pos.x, pos.y, pos.z, 1f));
		}

		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			this = TRS(pos, q, s);
		}

		/// <summary>An OpenGL-style orthographic projection.</summary>
		public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
		{
			Matrix4x4 m = identity;
			m.m00 = 2f / (right - left);
			m.m11 = 2f / (top - bottom);
			m.m22 = -2f / (zFar - zNear);
			m.m03 = -(right + left) / (right - left);
			m.m13 = -(top + bottom) / (top - bottom);
			m.m23 = -(zFar + zNear) / (zFar - zNear);
			return m;
		}

		/// <summary>An OpenGL-style perspective projection; fov is vertical, in degrees.</summary>
		public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
		{
			float cot = 1f / (float)Math.Tan(fov * Mathf.Deg2Rad * 0.5f);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = cot / aspect;
			m.m11 = cot;
			m.m22 = (zFar + zNear) / (zNear - zFar);
			m.m23 = 2f * zFar * zNear / (zNear - zFar);
			m.m32 = -1f;
			return m;
		}

		/// <summary>
		/// This stub compares all 16 floats exactly through Equals, while Unity's == compares each
		/// column with Vector4's approximate ==, so nearly equal matrices that Unity calls equal
		/// are unequal here.
		/// </summary>
		public static bool operator ==(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			return lhs.Equals(rhs);
		}

		public static bool operator !=(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			return !lhs.Equals(rhs);
		}

		public override bool Equals(object other)
		{
			return other is Matrix4x4 m && Equals(m);
		}

		public bool Equals(Matrix4x4 other)
		{
			for (int i = 0; i < 16; i++)
			{
				if (!this[i].Equals(other[i]))
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n", m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
		}
	}
}
