namespace zenvodor.app.team
{
}
