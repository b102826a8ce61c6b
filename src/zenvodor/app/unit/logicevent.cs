namespace zenvodor.app.unit
{
}
