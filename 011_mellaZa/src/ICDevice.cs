/*
 * Declares a two-string device interface and maps finger numbers −5..−1 and 1..5 onto indexes
 * 0..9, rejecting zero.
 */
namespace mellaZa {

public interface ICDevice {
  string _mser { get; }
  string _mlic { get; }
}

public static class XContent_ext {
  public static int FingerID2IX(this int f) {
    if (f < 0)
      return f + 5;
    if (f == 0)
      throw new System.ArgumentException("f:" + f.ToString());
    return f + 4;
  }

}

}
