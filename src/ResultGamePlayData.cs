/*
 * A play result holding a star count that starts at zero.
 */
using UnityEngine;

public class ResultGamePlayData
{
  public int star;

  public ResultGamePlayData()
  {
    star = 0;
  }
}
