// Stand-in for Unity's Matrix4x4 (only what the game's GUI scaling uses: TRS and points).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 cx = q * new Vector3(s.x, 0, 0), cy = q * new Vector3(0, s.y, 0), cz = q * new Vector3(0, 0, s.z);
            return new Matrix4x4
            {
                m00 = cx.x, m10 = cx.y, m20 = cx.z,
                m01 = cy.x, m11 = cy.y, m21 = cy.z,
                m02 = cz.x, m12 = cz.y, m22 = cz.z,
                m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1
            };
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            float wq = m30 * p.x + m31 * p.y + m32 * p.z + m33;
            // A zero w is taken as 1 here, while Unity divides by it as it is.
            if (wq == 0f) wq = 1f;
            return new Vector3((m00 * p.x + m01 * p.y + m02 * p.z + m03) / wq,
                               (m10 * p.x + m11 * p.y + m12 * p.z + m13) / wq,
                               (m20 * p.x + m21 * p.y + m22 * p.z + m23) / wq);
        }
    }
}
