// Which set of pictures a hospital target picks one from at random.
public enum HospitalRandomType { ThronType, BlotType, WoundPlastType, WoundType }
