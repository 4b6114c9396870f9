// Namespaces named only by using directives in src; nothing in them is used.
namespace Assets.Scrpit.Data { }
namespace Assets.Scrpit.Data.Dynamic { }
namespace UDB.BDModule { }
namespace UDB.BDModule.Dto { }
namespace EasyGameLib { }
namespace DbAccess { }
