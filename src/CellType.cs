/// <summary>
/// What a cell holds. A piece's name is its sprite's name, and its clips are name_bang and
/// name_rounding.
/// </summary>
public enum CellType
{
	Empty = 0,
	unit_1,
	unit_2,
	unit_3,
	unit_4,
	unit_5,
	unit_6,
	unit_7
}
