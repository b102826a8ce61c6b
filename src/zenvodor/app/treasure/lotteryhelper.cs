namespace zenvodor.app.treasure
{
}
