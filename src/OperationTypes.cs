/// <summary>
/// Enumeration of twelve named cases with implicit values from zero to eleven, in declaration
/// order.
/// </summary>
public enum TypeSoustraction
{
	BmoinsA,
	AinfB,
	DizaineEntiere,
	BDizaineEntiere_AInf10,
	BDizaineEntiere_AInf100,
	TotalInf10,
	TotalInf20,
	DizaineCentaineInferieure,
	AvecRetenue,
	UniteORDizaineEntiere,
	CentaineEntiere_BMoins100InfA,
	CE1J4
}
