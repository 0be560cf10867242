using System.Collections.Generic;

/// <summary>
/// One board: its stage number, its size (cells a side) and its lines. Each line lists the
/// row-major indices of its solution path; the first and last cells are the pair's two points.
/// </summary>
public class StageData
{
    public int stage;
    public int boardSize;
    public List<List<int>> lines = new List<List<int>>();
}
