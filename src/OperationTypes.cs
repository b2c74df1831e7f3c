public enum TypeAddition
{
	AplusB,
	TotalInf10,
	TotalInf100,
	DizaineEntiere,
	DizaineEntiereTotalInf100,
	Dizaine_CentaineEntiere_TotalInf1000,
	BDizaineEntiere_A2chiffre_TotalInf100,
	BCentaineEntiere_A2chiffre_TotalInf1000,
	DizaineCentaineSuperieure,
	AvecRetenue
}

public enum TypeComplement
{
	DeAaB,
	Ecart1_2,
	AInfEgalB,
	AInfB_Ecart5,
	AInfB_Ecart9,
	DizaineEntiere_Bmoins10InfA,
	DizaineEntiere,
	Ecart9,
	MemeUnite,
	DizaineCentaineSuperieure,
	AvecRetenue,
	Ecart10_Multiple10,
	CentaineEntiere_BMoins100InfA,
	CE1J4
}

public enum TypeDivision
{
	DivisionSimpleAdivB,
	Division_CE2_J4,
	Division_CE2_J6,
	CE2J5
}

public enum TypeMultiplication
{
	DoubleSimple,
	DoubleDizaineEntiere,
	DoubleSansRetenue,
	AxB,
	CombiendeAenB,
	MoitieDeA,
	CombiendeAenB10,
	AxB_Liste,
	CombiendeAenB_Liste,
	DoubleListe,
	MoitieListe,
	AxB_CE2_J4,
	CombiendeAenB_CE2_J4,
	AB10_100_Inf1000,
	CombiendeAenB_CE2_J6,
	CE2J5,
	Combien_CE2J5
}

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
