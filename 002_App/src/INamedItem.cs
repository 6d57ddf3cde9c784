internal interface INamedItem
{
	string GetName2();
}
