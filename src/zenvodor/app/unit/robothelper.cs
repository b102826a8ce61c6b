namespace zenvodor.app.unit
{	
}
