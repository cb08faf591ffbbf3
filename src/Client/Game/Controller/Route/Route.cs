namespace Client.Game.Controller.Route { }
