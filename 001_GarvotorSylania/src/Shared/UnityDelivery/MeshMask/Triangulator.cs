/*
 * Triangulates a simple 2D polygon by ear clipping and returns index triples into the point list.
 * Triangulate uses the signed shoelace area from CalculateShapeArea to build a working index array
 * V in counter-clockwise order. It then checks three consecutive entries of V with Snip, which
 * rejects reflex corners and corners that enclose another remaining vertex, using
 * IsInsideTriangle. Each accepted ear is recorded and its middle vertex removed until two vertices
 * remain. The list constructor keeps the caller's list itself, so later edits to it show up in the
 * next Triangulate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.MeshMask
{
    public class Triangulator
    {
        private readonly List<Vector2> _points;
        /// <summary>
        /// Reused across calls and cleared at the start of each Triangulate.
        /// </summary>
        private readonly List<int> _indices = new List<int>();

        public Triangulator(Vector2[] points)
        {
            _points = new List<Vector2>(points);
        }

        public Triangulator(List<Vector2> points)
        {
            _points = points;
        }

        public int[] Triangulate()
        {
            _indices.Clear();

            var n = _points.Count;
            // Fewer than three points produce an empty array.
            if (n < 3)
                return _indices.ToArray();

            var V = new int[n];
            // A positive area keeps the original order. A zero or negative area reverses it, so V
            // always runs counter-clockwise. For example, the square (0,0),(1,0),(1,1),(0,1) has
            // area +1 and keeps identity order.
            if (CalculateShapeArea() > 0)
            {
                for (var v = 0; v < n; v++)
                    V[v] = v;
            }
            else
            {
                for (var v = 0; v < n; v++)
                    V[v] = n - 1 - v;
            }

            var nv = n;
            // Loop guard: if 2*nv steps pass without clipping an ear, as happens with degenerate
            // or self-intersecting input, the triangles found so far are returned.
            var count = 2 * nv;
            for (int v = nv - 1; nv > 2;)
            {
                if (0 >= (--count))
                    return _indices.ToArray();

                // u, v and w are three consecutive positions in V, each wrapping to 0 past the
                // end.
                var u = v;
                if (nv <= u)
                    u = 0;
                v = u + 1;
                if (nv <= v)
                    v = 0;
                var w = v + 1;
                if (nv <= w)
                    w = 0;

                if (Snip(u, v, w, nv, V))
                {
                    int a, b, c, s, t;
                    a = V[u];
                    b = V[v];
                    c = V[w];
                    _indices.Add(a);
                    _indices.Add(b);
                    _indices.Add(c);
                    // Shifts V left over position v to drop the clipped vertex, then shrinks nv
                    // and resets the guard.
                    for (s = v, t = v + 1; t < nv; s++, t++)
                        V[s] = V[t];
                    nv--;
                    count = 2 * nv;
                }
            }


            // Reversing the whole list turns each counter-clockwise triple (a,b,c) into (c,b,a),
            // which flips the winding of every triangle.
            _indices.Reverse();
            return _indices.ToArray();
        }

        /// <summary>
        /// Shoelace formula; the result is positive for counter-clockwise points with y pointing
        /// up.
        /// </summary>
        private float CalculateShapeArea()
        {
            int n = _points.Count;
            float A = 0.0f;
            for (int p = n - 1, q = 0; q < n; p = q++)
            {
                Vector2 pval = _points[p];
                Vector2 qval = _points[q];
                A += pval.x * qval.y - qval.x * pval.y;
            }

            return (A * 0.5f);
        }

        private bool Snip(int u, int v, int w, int n, int[] V)
        {
            int p;
            Vector2 A = _points[V[u]];
            Vector2 B = _points[V[v]];
            Vector2 C = _points[V[w]];
            // A cross product of AB and AC below Mathf.Epsilon means a clockwise or collinear
            // corner, which cannot be an ear.
            if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
                return false;
            for (p = 0; p < n; p++)
            {
                // The corner's own three vertices are skipped.
                if ((p == u) || (p == v) || (p == w)) continue;
                Vector2 P = _points[V[p]];
                if (IsInsideTriangle(A, B, C, P)) return false;
            }

            return true;
        }

        /// <summary>
        /// P counts as inside when it lies on the non-negative side of all three edges of a
        /// counter-clockwise triangle. Points on an edge therefore count as inside and block the
        /// ear.
        /// </summary>
        private bool IsInsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
        {
            float ax = C.x - B.x;
            float ay = C.y - B.y;
            float bx = A.x - C.x;
            float by = A.y - C.y;
            float cx = B.x - A.x;
            float cy = B.y - A.y;
            float apx = P.x - A.x;
            float apy = P.y - A.y;
            float bpx = P.x - B.x;
            float bpy = P.y - B.y;
            float cpx = P.x - C.x;
            float cpy = P.y - C.y;

            float aCROSSbp = ax * bpy - ay * bpx;
            float cCROSSap = cx * apy - cy * apx;
            float bCROSScp = bx * cpy - by * cpx;

            return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
        }
    }
}
