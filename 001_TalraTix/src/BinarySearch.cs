/*
 * Binary searches over an index range or over a continuous numeric interval. The array and list
 * overloads turn a value into an index comparer, value.CompareTo(element), and pass it to
 * Search(Func<int,int>, ...). That method bisects a half-open range [x0, x1), which must be sorted
 * ascending. A miss returns -(insertion point)-1.
 */
using System;
using System.Collections.Generic;

namespace TalraTix {
    public static class BinarySearch {
        public static double BinarySearchN(this Func<double, double> fun, double res, double d0, double d1, double dt) => fun.BinarySearchN(res, d0, d1, dt, 10000);
        /// <summary>
        /// Bisects [d0, d1] for an input whose output lies within dt of res, assuming fun increases
        /// over the interval. It makes at most reps+1 evaluations, then returns the last midpoint.
        /// Example: x*x with res 2, range 0..2 and dt 0.01 tries 1, 1.5, 1.25, 1.375, 1.4375,
        /// 1.40625 and 1.421875, then returns 1.4140625, whose square is about 1.9996.
        /// </summary>
        public static double BinarySearchN(this Func<double, double> fun, double res, double d0, double d1, double dt, int reps) {
            var d0_ = res - dt;
            var d1_ = res + dt;
            var dm = d0 + (d1 - d0) / 2;
            while (reps-- >= 0) {
                var r = fun(dm);
                if (r < res) {
                    if (r >= d0_) return dm;
                    d0 = dm;
                } else {
                    if (r <= d1_) return dm;
                    d1 = dm;
                }
                dm = d0 + (d1 - d0) / 2;
            }
            return dm;
        }

        public enum Args {
            any,
            first,
            last
        };

        public static int Search<T>(this IList<T> arr, T val, int x0, int x1, Args args) where T : IComparable<T> {
            return Search(n => val.CompareTo(arr[n]), x0, x1, args);
        }
        public static int Search<T, K>(this T[] arr, K val, int x0, int x1, Args args, Func<T, K> getKey) where K : IComparable<K> {
            return Search(n => val.CompareTo(getKey(arr[n])), x0, x1, args);
        }
        public static int Search<T>(this T[] arr, T val, int x0, int x1, Args args) where T : IComparable<T> {
            return Search(n => val.CompareTo(arr[n]), x0, x1, args);
        }
        public static int Search(this Func<int, int> eval, int x0, int x1) {
            return Search(eval, x0, x1, BinarySearch.Args.any);
        }
        /// <summary>
        /// A positive eval means the value lies right of xm. Example: {1,3,5}, value 4, range 0..3.
        /// At xm 1, c&gt;0 so x0 becomes 2; at xm 2, c&lt;0 so x1 becomes 2. The result is -3,
        /// meaning insertion point 2. An empty range throws.
        /// </summary>
        public static int Search(this Func<int, int> eval, int x0, int x1, Args args) {
            if (x1 <= x0) throw new ArgumentOutOfRangeException();
            while (x1 > x0) {
                var xm = x0 + (x1 - x0) / 2;
                var c = eval(xm); ;
                if (c > 0) x0 = xm + 1;
                else if (c < 0) x1 = xm;
                else {
                    switch (args) {
                        case Args.any: return xm;
                        // On a hit, first walks left and last walks right one index at a time
                        // within the current bounds. Elements outside those bounds are already
                        // known to be smaller or larger. Long runs of equal values therefore cost
                        // linear time.
                        case Args.first:
                            xm--;
                            while ((xm >= x0) && (eval(xm) == 0)) xm--;
                            return xm + 1;
                        case Args.last:
                            xm++;
                            while ((xm < x1) && (eval(xm) == 0)) xm++;
                            return xm - 1;
                        default: return xm;
                    }
                }
            }
            return -x0 - 1;
        }

        /// <summary>
        /// Arrays of length 30 and 31 hold i/m with integer division, so each value repeats m
        /// times. Over random subranges it checks first, last and any against the value's run
        /// clipped to the range; for example, value 2 with m 3 and i0 7 gives first 7. It also
        /// checks that n±0.5 report the run's start and the index just past its end as insertion
        /// points.
        /// </summary>
        public static void Test() {
            var rnd = new Random(1);
            for (int nn = 30; nn <= 31; nn++) {
                var list = new double[nn];
                for (int m = 1; m <= 3; m++) {
                    for (int i = 0; i < list.Length; i++) list[i] = i / m;
                    for (int r = 0; r < 1000; r++)
                        foreach (var i0 in new int[] { 0, 1, rnd.Next(2, list.Length - 2) }) {
                            foreach (var i1 in new int[] { list.Length, Math.Max(i0 + 1, list.Length - 1), Math.Max(i0 + 1, rnd.Next(i0 + 1, list.Length - 2)) }) {
                                var numbers = new int[Math.Min(11, i1 - i0)];
                                var inums = 0;
                                numbers[inums++] = (int)list[i0];
                                if (inums < numbers.Length) numbers[inums++] = (int)list[i1 - 1];
                                for (int n = 2; n < numbers.Length; n++)
                                    numbers[n] = rnd.Next(numbers[0], numbers[1]);
                                foreach (var n in numbers) {
                                    var ifirst = Math.Max(i0, n * m);
                                    var ilast = Math.Min(i1, (n + 1) * m) - 1;
                                    var f = Search(list, n, i0, i1, BinarySearch.Args.first);
                                    if (f != ifirst) throw new Exception();
                                    var l = Search(list, n, i0, i1, BinarySearch.Args.last);
                                    if (l != ilast) throw new Exception();
                                    var ia = Search(list, n, i0, i1, BinarySearch.Args.any);
                                    if (ia < ifirst | ia > ilast) throw new Exception();
                                    foreach (var arg in new[] { BinarySearch.Args.any, BinarySearch.Args.first, BinarySearch.Args.last }) {
                                        var ir = Search(list, n - 1.0 / 2.0, i0, i1, arg);
                                        if (-ir - 1 != ifirst) throw new Exception();
                                        var ir1 = Search(list, n + 1.0 / 2.0, i0, i1, arg);
                                        if (-ir1 - 1 != ilast + 1) throw new Exception();
                                    }
                                }
                            }
                        }
                }
            }
        }

    }
}
