namespace zenvodor.app.unit
{

}
