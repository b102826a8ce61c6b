namespace zenvodor.app.shop{

}
