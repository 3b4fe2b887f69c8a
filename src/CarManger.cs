/*
 * Keeps separate registries of player and obstacle cars, chosen by each car's carType. Add skips
 * cars already present, Remove skips cars that are absent, and GetCar returns null for an index at
 * or past the count. Replace clears both lists and refills them from one mixed list, dropping
 * nulls and duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarManger : MonoBehaviour {
	[SerializeField]
	private  List<Car> playerCars = new List<Car>();
	[SerializeField]
	private  List<Car> obstacleCars = new List<Car>();

	public  int playerCarCount{
		get{
			return playerCars.Count;
		}
	}
	public  int obstacleCarCount{
		get{
			return obstacleCars.Count;
		}
	}

	public  void AddCar(Car addCar){
		switch(addCar.carType){
		case Car.CarType.Player:
			if(!playerCars.Contains(addCar)){
				playerCars.Add(addCar);
			}
			break;

		case Car.CarType.Obstacle:
			if(!obstacleCars.Contains(addCar)){
				obstacleCars.Add(addCar);
			}
			break;
		}
	}

	public  void RemoveCar(Car removeCar){
		switch(removeCar.carType){
		case Car.CarType.Player:
			if(playerCars.Contains(removeCar)){
				playerCars.Remove(removeCar);
			}
			break;
			
		case Car.CarType.Obstacle:
			if(obstacleCars.Contains(removeCar)){
				obstacleCars.Remove(removeCar);
			}
			break;
		}
	}

	public Car GetCar(int index, Car.CarType type){
		switch(type){
		case Car.CarType.Player:
			if(index < playerCarCount){
				return playerCars[index];
			}
			break;
			
		case Car.CarType.Obstacle:
			if(index < obstacleCarCount){
				return obstacleCars[index];
			}
			break;
		}

		return null;
	}
	
	public  void Replace(List<Car> newCarList){
		playerCars.Clear();
		obstacleCars.Clear();

		for(int i = 0; i < newCarList.Count; i ++){
			Car addCar = newCarList[i];
			if(addCar != null){
				switch(addCar.carType){
				case Car.CarType.Player:
					if(!playerCars.Contains(addCar)){
						playerCars.Add(addCar);
					}
					break;
					
				case Car.CarType.Obstacle:
					if(!obstacleCars.Contains(addCar)){
						obstacleCars.Add(addCar);
					}
					break;
				}
			}
		}
	}
}
